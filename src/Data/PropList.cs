namespace Data {
	[System.Serializable]
	public class PropList {
		[UnityEngine.SerializeField]
		private Prop[] _props = new Prop[0];
		
		public PropList() {
		}
		
		public Prop[] Props {
			get { return _props; }
		}
		
		/// <summary>
		/// Linear search by id; null when no prop has that id.
		/// </summary>
		public Prop Get(int id) {
			for (int i = 0; i < _props.Length; i++) {
				if (_props[i].Id == id) {
					return _props[i];
				}
			}
			return null;
		}
	}
}
