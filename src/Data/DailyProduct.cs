namespace Data {
	/// <summary>
	/// The content of one day of the daily reward or of a gift: soft currency, energy and
	/// consumables.
	/// </summary>
	[System.Serializable]
	public class DailyProduct {
		[UnityEngine.SerializeField]
		private int _softCurrency;
		[UnityEngine.SerializeField]
		private int _energy;
		[UnityEngine.SerializeField]
		private DailyConsumable[] _consumables = new DailyConsumable[0];
		
		public DailyProduct() {
		}
		
		public DailyConsumable[] Consumables {
			get { return _consumables; }
		}
		
		public int GetSoftCurrency() {
			return _softCurrency;
		}
		
		public int GetEnergy() {
			return _energy;
		}
		
		/// <summary>
		/// The first consumable; null when the product has none.
		/// </summary>
		public DailyConsumable GetConsumable() {
			return _consumables.Length > 0 ? _consumables[0] : null;
		}
	}
}
