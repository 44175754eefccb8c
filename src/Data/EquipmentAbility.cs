/*
 * Base ability entry that records only which component name implements it; subclasses replace the
 * default name.
 */
namespace Data {
	[System.Serializable]
	public class EquipmentAbility {
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Component")]
		protected string _componentName = "EquipmentAbilityControl";
		
		public string ComponentName {
			get { return _componentName; }
		}
	}
}
