/*
 * Power ability settings: all-or-first targeting, an optional unit-id filter and a linked
 * consumable id, resolved to the power control component.
 */
namespace Data {
	public class EquipmentAbilityPower : EquipmentAbility {
		public enum EType : byte {
			All,
			First
		}
		
		[UnityEngine.HeaderAttribute("Affects")]
		[UnityEngine.SerializeField]
		protected EType _type;
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Specific Units")]
		protected bool _affectsSpecificUnits;
		/// <summary>
		/// Stays -1 until a consumable is chosen through the PAConsumable picker.
		/// </summary>
		[UnityEngine.HeaderAttribute("Consumable")]
		[UnityEngine.SerializeField, PAConsumable]
		protected int _consumableId = -1;
		[UnityEngine.SerializeField]
		[PAUnit]
		protected int[] _unitIds = new int[0];
		
		/// <summary>
		/// Replaces the base component name so this entry maps to the power control.
		/// </summary>
		public EquipmentAbilityPower() {
			_componentName = "EquipmentAbilityControlPower";
		}
		
		public int ConsumableId {
			get { return _consumableId; }
		}
		
		public EType Type { get { return _type; } }
		
		public bool AffectsSpecificUnits {
			get { return _affectsSpecificUnits; }
		}
		
		public int[] UnitIds {
			get { return _unitIds; }
		}
	}
}
