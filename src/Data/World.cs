namespace Data {
	/// <summary>
	/// A world of the map and its levels in play order.
	/// </summary>
	[System.Serializable]
	public class World : AData {
		[UnityEngine.SerializeField, PALocalization]
		private string _title = string.Empty;
		[UnityEngine.SerializeField]
		private bool _isUnlocked;
		[UnityEngine.SerializeField]
		private LevelInfo[] _levels = new LevelInfo[0];
		
		private bool _isUnlockedInPrefs;
		
		public string Title {
			get { string title; return Localization.TryGet(_title, out title) ? title : _title; }
		}
		
		/// <summary>
		/// Unlocked in the data, in Prefs, or once its first level is unlocked.
		/// </summary>
		public bool IsUnlocked {
			get { return _isUnlocked || _isUnlockedInPrefs || (_levels.Length > 0 && _levels[0].IsUnlocked); }
		}
		
		public LevelInfo[] Levels {
			get { return _levels; }
		}
		
		public int Count {
			get { return _levels.Length; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		internal void LoadPrefsData() {
			_isUnlockedInPrefs = Prefs.GetWorldUnlocked(_id);
			for (int i = 0; i < _levels.Length; i++) {
				_levels[i].LoadPrefsData(_id);
			}
		}
		
		/// <summary>
		/// Null when the index is outside the world.
		/// </summary>
		public LevelInfo GetAt(int index) {
			if (index < 0 || index >= _levels.Length) {
				return null;
			}
			return _levels[index];
		}
		
		/// <summary>
		/// Linear search by the level's id in this world; null when none has that id.
		/// </summary>
		public LevelInfo Get(int levelId) {
			for (int i = 0; i < _levels.Length; i++) {
				if (_levels[i].Id == levelId) {
					return _levels[i];
				}
			}
			return null;
		}
	}
}
