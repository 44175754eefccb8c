namespace Data {
	[System.Serializable]
	public class UnitList {
		[UnityEngine.SerializeField]
		private Unit[] _units = new Unit[0];
		
		public UnitList() {
		}
		
		public Unit[] Units {
			get { return _units; }
		}
		
		/// <summary>
		/// Linear search by id; null when no unit has that id.
		/// </summary>
		public Unit Get(int id) {
			for (int i = 0; i < _units.Length; i++) {
				if (_units[i].Id == id) {
					return _units[i];
				}
			}
			return null;
		}
	}
}
