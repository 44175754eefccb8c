namespace Data {
	/// <summary>
	/// A cost in soft and hard currency; both parts must be covered.
	/// </summary>
	[System.Serializable]
	public class Price {
		[UnityEngine.SerializeField]
		private int _soft;
		[UnityEngine.SerializeField]
		private int _hard;
		
		public Price() {
		}
		
		public int Soft {
			get { return _soft; }
		}
		
		public int Hard {
			get { return _hard; }
		}
		
		public bool IsAffordable(int softCurrency, int hardCurrency) {
			return softCurrency >= _soft && hardCurrency >= _hard;
		}
	}
}
