/*
 * Serialized description of one item: localized text keys, icon, price and price-tag layout, type,
 * asset id, component type name and the abilities it grants. Within this class only the unlocked
 * flag is assigned after deserialization: LoadPrefsData reads it from Prefs and Unlock writes it
 * back, both keyed by the inherited _id.
 */
namespace Data {
	[System.Serializable]
	public class Equipment : AData {
		/// <summary>
		/// Serialized starting value; LoadPrefsData overwrites it from Prefs, and the Prefs call
		/// also receives the current value as its second argument.
		/// </summary>
		[UnityEngine.SerializeField]
		protected bool _isUnlocked;
		[UnityEngine.SerializeField]
		protected int _shopSortingOrder;
		[UnityEngine.SerializeField]
		protected bool _isSpecialItem;
		/// <summary>
		/// Independent of _isUnlocked; nothing in this class links the two flags.
		/// </summary>
		[UnityEngine.SerializeField]
		protected bool _isLocked;
		[UnityEngine.SerializeField]
		protected float _priceTagRotation;
		[UnityEngine.HeaderAttribute("Type")]
		[UnityEngine.SerializeField]
		protected EEquipmentType _type;
		[UnityEngine.HeaderAttribute("Analytics")]
		[UnityEngine.SerializeField]
		protected string _analyticsName = string.Empty;
		[UnityEngine.HeaderAttribute("Asset")]
		[UnityEngine.SerializeField]
		protected int _assetId = -1;
		[UnityEngine.HeaderAttribute("Description")]
		[UnityEngine.SerializeField, PALocalization]
		protected string _name = string.Empty;
		[UnityEngine.SerializeField, PALocalization]
		protected string _description = string.Empty;
		[UnityEngine.SerializeField, PALocalization]
		protected string _additional = string.Empty;
		[UnityEngine.SerializeField]
		protected string _iconName = string.Empty;
		/// <summary>
		/// EquipmentList.GetArray uses this flag: with ignoreUnearnable set, an item is listed only
		/// if it is buyable or already unlocked.
		/// </summary>
		[UnityEngine.HeaderAttribute("Price")]
		[UnityEngine.SerializeField]
		protected bool _isBuyable = true;
		[UnityEngine.SerializeField]
		protected Price _price = new Price();
		[UnityEngine.SerializeField]
		protected UnityEngine.Vector3 _priceTagOffset = UnityEngine.Vector3.zero;
		/// <summary>
		/// Chosen through a PATypePopup limited to EquipmentItem types and stored as a type name
		/// string.
		/// </summary>
		[UnityEngine.SerializeField, PATypePopup(typeof(EquipmentItem))]
		protected string _componentType = "EquipmentItem";
		/// <summary>
		/// Each entry carries a component name; the ability subclasses set their own name in their
		/// constructors.
		/// </summary>
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Abilities")]
		protected EquipmentAbility[] _abilities = new EquipmentAbility[0];
		
		public string AnalyticsName {
			get { return _analyticsName; }
		}
		
		public int AssetId {
			get { return _assetId; }
		}
		
		public bool IsUnlocked {
			get { return _isUnlocked; }
		}
		
		public string Name {
			get { return _name; }
		}
		
		public string Description {
			get { return _description; }
		}
		
		public string Additional {
			get { return _additional; }
		}
		
		public string IconName {
			get { return _iconName; }
		}
		
		public int ShopSortingOrder {
			get { return _shopSortingOrder; }
		}
		
		public bool IsBuyable {
			get { return _isBuyable; }
		}
		
		public Price Price {
			get { return _price; }
		}
		
		public bool IsSpecialItem {
			get { return _isSpecialItem; }
		}
		
		public bool IsLocked {
			get { return _isLocked; }
		}
		
		public UnityEngine.Vector3 PriceTagOffset {
			get { return _priceTagOffset; }
		}

		public float PriceTagRotation {
			get { return _priceTagRotation; }
		}
		
		public EEquipmentType Type {
			get { return _type; }
		}
		
		public string ComponentType {
			get { return _componentType; }
		}
		
		public EquipmentAbility[] Abilities {
			get { return _abilities; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		public void LoadPrefsData() {
			// Call after deserialization so the persisted unlock state replaces the serialized
			// value; EquipmentList.LoadPrefsData does this for every item.
			_isUnlocked = Prefs.GetEquipmentUnlocked(_id, _isUnlocked);
		}

		public void Unlock() {
			// Updates memory and persists the flag, so a later LoadPrefsData keeps the item
			// unlocked.
			_isUnlocked = true;
			Prefs.SetEquipmentUnlocked(_id, true);
		}
	}
}
