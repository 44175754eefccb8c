/*
 * Serializable contents of a purchasable product: soft and hard currency, ad removal, consumables
 * with amounts, energy and energy increase, equipment ids and a display tag.
 */
namespace Data {
	[System.Serializable]
	public class ProductContent {
		public enum ESpecialType : byte {
			None,
			Value,
			Seller
		}
		
		[UnityEngine.HeaderAttribute("Id")]
		public string id = string.Empty;
		[UnityEngine.HeaderAttribute("Currency")]
		public int currencySoftAmount;
		public int currencyHardAmount;
		[UnityEngine.HeaderAttribute("Ads")]
		public bool disableAds;
		[UnityEngine.HeaderAttribute("Consumables")]
		public ConsumableContent[] consumables = new ConsumableContent[0];
		[UnityEngine.HeaderAttribute("Energy")]
		public int energyAmount;
		public int energyIncreaseAmount;
		[UnityEngine.HeaderAttribute("Equipment")]
		public int[] equipmentIds = new int[0];
		/// <summary>
		/// A public field named tag of type ESpecialType; None is its zero default.
		/// </summary>
		[UnityEngine.HeaderAttribute("Mark")]
		public ESpecialType tag;
		
		/// <summary>
		/// Reports array fields as counts, e.g. "Consumable content: 2", rather than listing their
		/// entries.
		/// </summary>
		public override string ToString() {
			return "Id: " + id +
				" Soft Currency: " + currencySoftAmount +
				" Disable ads: " + disableAds +
				" Consumable content: " + consumables.Length + 
				" Energy amount: " + energyAmount + 
				" Energy increase: " + energyIncreaseAmount + 
				" EquipmentIds: " + equipmentIds.Length;
		}
	}
	
	[System.Serializable]
	public struct ConsumableContent {
		public int consumableId;
		public int consumableAmount;
		
		/// <summary>
		/// Convenience constructor; a default ConsumableContent has both fields at zero.
		/// </summary>
		public ConsumableContent(int id, int amount) {
			consumableId = id;
			consumableAmount = amount;
		}
	}
}
