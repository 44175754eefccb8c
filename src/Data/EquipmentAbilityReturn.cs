/*
 * Return ability settings: all-or-first targeting under the "Hit" header and an optional unit-id
 * filter, resolved to the return control component.
 */
namespace Data {
	public class EquipmentAbilityReturn : EquipmentAbility {
		public enum EType : byte {
			All,
			First
		}
		
		[UnityEngine.HeaderAttribute("Hit")]
		[UnityEngine.SerializeField]
		protected EType _type;
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Specific Units")]
		protected bool _affectsSpecificUnits;
		[UnityEngine.SerializeField, PAUnit]
		protected int[] _unitIds = new int[0];
		
		/// <summary>
		/// Like the other ability subclasses, swaps in its own component name at construction.
		/// </summary>
		public EquipmentAbilityReturn() {
			_componentName = "EquipmentAbilityControlReturn";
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
