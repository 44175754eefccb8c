namespace Data {
	/// <summary>
	/// The behaviour of a unit: the Controls component named by ComponentName (empty for plain
	/// Controls) and the physics layer of the unit.
	/// </summary>
	[System.Serializable]
	public class UnitBehaviour {
		[UnityEngine.SerializeField]
		private string _componentName = string.Empty;
		[UnityEngine.SerializeField]
		private int _layer;
		
		public UnitBehaviour() {
		}
		
		public string ComponentName {
			get { return _componentName; }
		}
		
		public int Layer {
			get { return _layer; }
		}
	}
}
