namespace Data {
	[System.Serializable]
	public class ObjectiveList {
		[UnityEngine.SerializeField]
		private Objective[] _objectives = new Objective[0];
		
		public ObjectiveList() {
		}
		
		/// <summary>
		/// Linear search by id; null when no objective has that id. The result is the shared
		/// definition: clone it before Setup.
		/// </summary>
		public Objective Get(int id) {
			for (int i = 0; i < _objectives.Length; i++) {
				if (_objectives[i].Id == id) {
					return _objectives[i];
				}
			}
			return null;
		}
	}
}
