namespace Data {
	/// <summary>
	/// Stat values indexed by the EUnitStat byte value.
	/// </summary>
	[System.Serializable]
	public class BaseStats {
		[System.Serializable]
		public class StatValue {
			[UnityEngine.SerializeField]
			private float _value;
			
			public StatValue() {
			}
			
			public float Value {
				get { return _value; }
			}
		}
		
		[UnityEngine.SerializeField]
		private StatValue[] _values = new StatValue[0];
		
		public BaseStats() {
		}
		
		public float GetValue(EUnitStat stat) {
			// Stats are indexed by the enum's byte value. A stat with no entry returns 0
			// instead of throwing.
			if (_values.Length <= (byte) stat) {
				return 0f;
			}
			return _values[(byte) stat].Value;
		}
	}
}
