namespace Data {
	/// <summary>
	/// What a defeated wave unit may drop, and the chance in percent.
	/// </summary>
	[System.Serializable]
	public class WaveOptionDrop {
		[UnityEngine.SerializeField, UnityEngine.RangeAttribute(0f, 100f)]
		private int _percentage;
		[UnityEngine.SerializeField]
		private EDropType _dropType = EDropType.SoftCurrency;
		
		public WaveOptionDrop() {
		}
		
		public int Percentage {
			get { return _percentage; }
		}
		
		public EDropType DropType {
			get { return _dropType; }
		}
	}
}
