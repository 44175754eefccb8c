namespace Data {
	[System.Serializable]
	public class Achievements {
		[UnityEngine.SerializeField]
		private Achievement[] _achievements = new Achievement[0];
		
		public Achievements() {
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		public void LoadPrefsData() {
			for (int i = 0; i < _achievements.Length; i++) {
				_achievements[i].LoadPrefsData();
			}
		}
		
		/// <summary>
		/// Linear search by id; null when no achievement has that id.
		/// </summary>
		public Achievement Get(int id) {
			for (int i = 0; i < _achievements.Length; i++) {
				if (_achievements[i].Id == id) {
					return _achievements[i];
				}
			}
			return null;
		}
	}
}
