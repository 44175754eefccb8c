namespace Data {
	/// <summary>
	/// An achievement: its name and description keys, and whether the player has completed it
	/// (kept in Prefs).
	/// </summary>
	[System.Serializable]
	public class Achievement : AData {
		[UnityEngine.SerializeField, PALocalization]
		private string _name = string.Empty;
		[UnityEngine.SerializeField, PALocalization]
		private string _description = string.Empty;
		
		private bool _isCompleted;
		
		/// <summary>
		/// The localization key of the name.
		/// </summary>
		public string Name {
			get { return _name; }
		}
		
		public bool IsCompleted {
			get { return _isCompleted; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		/// <summary>
		/// The localized description, or its key when there is no translation.
		/// </summary>
		public string GetDescription() {
			string description;
			if (!Localization.TryGet(_description, out description)) {
				description = _description;
			}
			return description;
		}
		
		/// <summary>
		/// Marks the achievement completed in memory and in Prefs.
		/// </summary>
		public void Complete() {
			_isCompleted = true;
			Prefs.SetAchievementCompleted(_id, true);
		}
		
		internal void LoadPrefsData() {
			_isCompleted = Prefs.GetAchievementCompleted(_id);
		}
	}
}
