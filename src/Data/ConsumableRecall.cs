/*
 * Runs the base effect, then recalls player 0's weapon via ReturnToSender when its controls are
 * PlayerControls.
 */
namespace Data {
	[System.Serializable]
	public class ConsumableRecall : Consumable {
		public override void Apply() {
			base.Apply();
			
			var playerController = MonoSingleton<Game>.Instance.GetPlayer(0);
			var controls = playerController.Controls as PlayerControls;
			if (controls != null) {
				controls.Weapon.ReturnToSender();
			}
		}
	}
}
