/*
 * Bash ability settings: whether it affects all units or the first one, a float shown under
 * "Time", and an optional restriction to listed unit ids.
 */
namespace Data {
	public class EquipmentAbilityBash : EquipmentAbility {
		public enum EType : byte {
			All,
			First
		}
		
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Affects")]
		protected EType _type;
		[UnityEngine.HeaderAttribute("Time")]
		[UnityEngine.SerializeField]
		private float _value;
		[UnityEngine.HeaderAttribute("Specific Units")]
		[UnityEngine.SerializeField]
		protected bool _affectsSpecificUnits;
		[UnityEngine.SerializeField]
		[PAUnit]
		protected int[] _unitIds = new int[0];
		
		/// <summary>
		/// Overrides the base default so this entry resolves to the bash control component.
		/// </summary>
		public EquipmentAbilityBash() {
			_componentName = "EquipmentAbilityControlBash";
		}
		
		public EType Type { get { return _type; } }
		
		public float Value {
			get { return _value; }
		}
		
		public bool AffectsSpecificUnits {
			get { return _affectsSpecificUnits; }
		}
		
		public int[] UnitIds {
			get { return _unitIds; }
		}
	}
}
