namespace Data {
	/// <summary>
	/// A consumable and the amount a daily product or gift gives of it.
	/// </summary>
	[System.Serializable]
	public class DailyConsumable {
		[UnityEngine.SerializeField, PAConsumable]
		private int _id = -1;
		[UnityEngine.SerializeField]
		private int _amount = 1;
		
		public DailyConsumable() {
		}
		
		public int Id {
			get { return _id; }
		}
		
		public int GetAmount() {
			return _amount;
		}
	}
}
