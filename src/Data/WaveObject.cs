namespace Data {
	/// <summary>
	/// One unit spawned by a wave: which unit, in which lane, and how long after the wave starts.
	/// </summary>
	[System.Serializable]
	public class WaveObject : AData {
		[UnityEngine.SerializeField]
		private int _unitId = -1;
		[UnityEngine.SerializeField]
		private int _lane;
		[UnityEngine.SerializeField]
		private float _delay;
		
		public int UnitId {
			get { return _unitId; }
		}
		
		public int Lane {
			get { return _lane; }
		}
		
		public float Delay {
			get { return _delay; }
		}
	}
}
