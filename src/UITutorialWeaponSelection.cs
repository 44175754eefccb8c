/*
 * Offers gift equipment once the player has unlocked a configured world and level. Play checks
 * those conditions and keeps up to three configured gift items. DoTutorial waits for the loading
 * screen and map animation, plays a narrator line, shows the equipment gift form until it closes,
 * plays a closing line and marks the gift as shown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This tutorial will present you the users with the 2 equipment they will get when they
/// complete their first portal boss.
/// </summary>
public class UITutorialWeaponSelection : UITutorial {
	#region Fields...
	private Data.Equipment equipment0;
	private Data.Equipment equipment1;
	private Data.Equipment equipment2;

	[SerializeField]
	[PALocalization]
	[Header("Narrator")]
	private string narratorStartTextKey = "NPC_FREEAXE1";
	[SerializeField]
	[PALocalization]
	private string narratorEndTextKey = "NPC_FREEAXE2";

	[SerializeField]
	[Header("Narrator - Hide time")]
	private float narratorHideTime = 10f;
	#endregion

	#region Methods...
	/// <summary>
	/// Play this tutorial.
	/// </summary>
	public override bool Play() {
		if(MonoSingleton<UITutorialManager>.Instance.IsPlaying()) {
			return false;
		}

		if(Prefs.GetHasShownEquipmentGift()) {
			return false;
		}

		Data.Configuration config = DataStorage.Configuration;

		Data.LevelInfo info = DataStorage.Worlds.GetLastUnlocked();
		if(info == null) {
			return false;
		}

		// Example with the gift at world 2, level 5: a last unlocked world 1, or world 2 level 4,
		// returns false; world 2 level 5 or world 3 level 1 goes on.
		if(info.WorldId < config.EquipmentGiftAtWorldId ||
			(info.WorldId == config.EquipmentGiftAtWorldId && info.Id < config.EquipmentGiftAtLevelId)) {
			return false;
		}

		Data.Equipment[] equip = new Data.Equipment[config.EquipmentGiftIds.Length];
		bool hasAtLeastOneLockedEquip = false;
		// The tutorial runs only if some configured gift item is still locked; an empty id list
		// leaves the flag false and stops here.
		for(int i = 0; i < equip.Length; i++) {
			Data.Equipment eq = DataStorage.Equipment.Get(config.EquipmentGiftIds[i]);
			if(!eq.IsUnlocked) {
				hasAtLeastOneLockedEquip = true;
			}
			equip[i] = eq;
		}

		if(!hasAtLeastOneLockedEquip) {
			return false;
		}

		// Only the first three items are kept; slots past the list's length stay null and are
		// passed to Set that way.
		equipment0 = equipment1 = equipment2 = null;
		if(equip.Length > 0) {
			equipment0 = equip[0];
		}
		if(equip.Length > 1) {
			equipment1 = equip[1];
		}
		if(equip.Length > 2) {
			equipment2 = equip[2];
		}

		return base.Play();
	}
	#endregion

	#region Events...
	/// <summary>
	/// Handle the tutorial events.
	/// </summary>
	protected override IEnumerator DoTutorial() {
		yield return StartCoroutine(base.DoTutorial());

		while(LoadingScreenPlay.Instance != null && LoadingScreenPlay.Instance.gameObject.activeSelf) {
			yield return null;
		}

		MapAnimator mapAnimator = UnityEngine.Object.FindObjectOfType<MapAnimator>();
		while(mapAnimator != null && mapAnimator.IsAnimating) {
			yield return null;
		}

		// Get Narrator component
		UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
		string str = string.Empty;
		if(!Localization.TryGet(narratorStartTextKey, out str)) {
			str = narratorStartTextKey;
		}
		uiNpc.Show(ENarrator.Bjorn, str, true, narratorHideTime);

		while(uiNpc.IsVisible) {
			yield return null;
		}

		// Show the equipment selection
		UIFormEquipmentGift ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormEquipmentGift>();
		ui.Set(equipment0, equipment1, equipment2);
		ui.SetVisibility(true);

		// Blocks until the gift form is no longer visible.
		while(ui.IsVisible) {
			yield return null;
		}

		// Ending
		str = string.Empty;
		if(!Localization.TryGet(narratorEndTextKey, out str)) {
			str = narratorEndTextKey;
		}
		uiNpc.Show(ENarrator.Bjorn, str, true, narratorHideTime);

		while(uiNpc.IsVisible) {
			yield return null;
		}

		// The shown flag is written only after the full sequence, so a run that stops early leaves
		// Play eligible next time.
		Prefs.SetHasShownEquipmentGift();
		Stop();
	}
	#endregion
}
