namespace Data {
	/// <summary>
	/// An objective of one level: the id of its definition in the ObjectiveList and the value the
	/// level asks for.
	/// </summary>
	[System.Serializable]
	public class ObjectiveInfo {
		[UnityEngine.SerializeField]
		private int _id;
		[UnityEngine.SerializeField]
		private float _value;
		
		public ObjectiveInfo() {
		}
		
		public int Id {
			get { return _id; }
		}
		
		public float Value {
			get { return _value; }
		}
	}
}
