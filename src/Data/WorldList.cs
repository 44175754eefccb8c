namespace Data {
	/// <summary>
	/// The worlds in play order. Levels are ordered by world, then by their place in the world.
	/// </summary>
	[System.Serializable]
	public class WorldList {
		[UnityEngine.SerializeField]
		private World[] _worlds = new World[0];
		
		public WorldList() {
		}
		
		public World[] Worlds {
			get { return _worlds; }
		}
		
		public int Count {
			get { return _worlds.Length; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		/// <summary>
		/// Reads the unlock flags, points and stars of every world and level from Prefs again.
		/// </summary>
		public void LoadPrefsData() {
			for (int i = 0; i < _worlds.Length; i++) {
				_worlds[i].LoadPrefsData();
			}
		}
		
		/// <summary>
		/// Null when the index is outside the list.
		/// </summary>
		public World GetAt(int index) {
			if (index < 0 || index >= _worlds.Length) {
				return null;
			}
			return _worlds[index];
		}
		
		/// <summary>
		/// Linear search by id; null when no world has that id.
		/// </summary>
		public World Get(int worldId) {
			for (int i = 0; i < _worlds.Length; i++) {
				if (_worlds[i].Id == worldId) {
					return _worlds[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// The number of levels over all worlds.
		/// </summary>
		public int GetLevelCount() {
			int count = 0;
			for (int i = 0; i < _worlds.Length; i++) {
				count += _worlds[i].Count;
			}
			return count;
		}
		
		/// <summary>
		/// The furthest unlocked level in play order; null when no level is unlocked.
		/// </summary>
		public LevelInfo GetLastUnlocked() {
			LevelInfo last = null;
			for (int i = 0; i < _worlds.Length; i++) {
				var levels = _worlds[i].Levels;
				for (int j = 0; j < levels.Length; j++) {
					if (levels[j].IsUnlocked) {
						last = levels[j];
					}
				}
			}
			return last;
		}
		
		/// <summary>
		/// The level before current in play order, crossing into the previous world; false for the
		/// first level or a level that is not in the list.
		/// </summary>
		public bool TryGetPrevious(LevelInfo current, out World world, out LevelInfo levelInfo) {
			World previousWorld = null;
			LevelInfo previous = null;
			for (int i = 0; i < _worlds.Length; i++) {
				var levels = _worlds[i].Levels;
				for (int j = 0; j < levels.Length; j++) {
					if (IsSame(levels[j], current)) {
						world = previousWorld;
						levelInfo = previous;
						return previous != null;
					}
					previousWorld = _worlds[i];
					previous = levels[j];
				}
			}
			
			world = null;
			levelInfo = null;
			return false;
		}
		
		/// <summary>
		/// The level after current in play order, crossing into the next world; false for the last
		/// level or a level that is not in the list.
		/// </summary>
		public bool TryGetNext(LevelInfo current, out World world, out LevelInfo levelInfo) {
			bool found = false;
			for (int i = 0; i < _worlds.Length; i++) {
				var levels = _worlds[i].Levels;
				for (int j = 0; j < levels.Length; j++) {
					if (found) {
						world = _worlds[i];
						levelInfo = levels[j];
						return true;
					}
					found = IsSame(levels[j], current);
				}
			}
			
			world = null;
			levelInfo = null;
			return false;
		}
		
		// ================================================================================
		// PRIVATE METHODS
		// --------------------------------------------------------------------------------
		private static bool IsSame(LevelInfo a, LevelInfo b) {
			return a == b || (a.WorldId == b.WorldId && a.Id == b.Id);
		}
	}
}
