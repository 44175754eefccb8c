/*
 * Drop ability: a percentage and a drop type, resolved to the drop control component.
 */
namespace Data {
	public class EquipmentAbilityDrop : EquipmentAbility {
		/// <summary>
		/// The Inspector slider is limited to 0–100; the serialized int itself is not clamped.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.RangeAttribute(0f, 100f)]
		protected int _percentage;
		[PAConsumable]
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Drop")]
		protected EDropType _dropType = EDropType.SoftCurrency;
		
		public EquipmentAbilityDrop() {
			_componentName = "EquipmentAbilityControlDrop";
		}
		
		public EDropType DropType { get { return _dropType; } }
		public int Percentage { get { return _percentage; } }
	}
}
