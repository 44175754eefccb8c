/*
 * Consumable that gives every player's weapon a timed element, with the duration read from the
 * "Time" field at the current skill level; it does nothing when no Game singleton exists.
 */
namespace Data {
	[System.Serializable]
	public class ConsumableWeaponElement : Consumable {
		[UnityEngine.HeaderAttribute("Weapon Element")]
		[UnityEngine.SerializeField, PANote("Fields: Time", false)]
		private EElementType _element;
		
		public EElementType Element {
			get { return _element; }
		}
		
		public override void Apply() {
			base.Apply();
			var game = MonoSingleton<Game>.Instance;
			if (game == null) {
				return;
			}
			
			for (var i = 0; i < game.PlayerCount; i += 1) {
				var controller = game.GetPlayer(i);
				var controls = controller.Controls as PlayerControls;
				if (controls != null && controls.Weapon != null) {
					// Players whose controls are not PlayerControls, or who have no weapon, are
					// skipped rather than causing a failure.
					controls.Weapon.AddTimedElement(_element, GetFieldValue("Time", GetSkillLevel()));
				}
			}
		}
	}
}
