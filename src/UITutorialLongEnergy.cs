/*
 * A two-part tutorial for a player with no energy and free refills left. After the loading screen
 * hides, the narrator speaks, the energy shop opens and the narrator speaks again; then energy is
 * granted and the free-refill count goes up. For the duration, the narrator form sits beside
 * UIFormBase's reposition transform, and afterward it returns to its old parent and index.
 */
using System.Collections;
using UnityEngine;

public class UITutorialLongEnergy : UITutorial {
	#region Free layout...
	[Header("Free")]
	[SerializeField]
	private string narratorFreeLongText1 = "NPC_ENERGY_FREE_P1";
	[SerializeField]
	private string narratorFreeLongText2 = "NPC_ENERGY_FREE_P2";
	[SerializeField]
	private float narratorFreeHideTime = 10f;
	#endregion

	#region Methods...
	public override bool Play() {
		// Each run raises the stored count in DoTutorial, so this check limits the gift to
		// EnergyFreeCount runs.
		if(MonoSingleton<UITutorialManager>.Instance.IsPlaying()
		|| MonoSingleton<Energy>.Instance.Value > 0
		|| Prefs.GetFreeEnergyCount() >= DataStorage.Configuration.EnergyFreeCount) {
			return false;
		}

		// Apply the start position to the show modifiers so we start off "transparent" in the energy form
		UIFormShopEnergy ue = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>();
		for(int i = 0; i < ue.ShowModifiers.Length; i++) {
			ue.ShowModifiers[i].modifier.Reset();
		}

		return base.Play();
	}

	protected override IEnumerator DoTutorial() {
		yield return StartCoroutine(base.DoTutorial());

		// Wait until the loading screen has finished "hiding"
		while(LoadingScreenPlay.Instance != null && LoadingScreenPlay.Instance.gameObject.activeSelf) {
			yield return null;
		}

		// Get Narrator component
		UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();

		// Prepare
		RectTransform rt = uiNpc.GetComponent<RectTransform>();
		RectTransform parentRt = rt.parent as RectTransform;
		// The original parent and index are kept so the narrator can be restored after the
		// tutorial.
		int siblingIndex = rt.GetSiblingIndex();

		UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
		RectTransform rtBase = uiBase.GetRepositionTransform();
		if(rtBase == null) {
			rtBase = uiBase.transform as RectTransform;
		}

		int otherSiblingIndex = rtBase.GetSiblingIndex();

		// The index right after the base transform draws the narrator above it; UIManager sorts
		// its list only when forms register, so this move leaves IsRenderedBefore/After results
		// unchanged.
		rt.SetParent(rtBase.parent, false);
		rt.localScale = Vector3.one;
		rt.SetSiblingIndex(otherSiblingIndex + 1);

		// Show free text
		string str = string.Empty;
		if(!Localization.TryGet(narratorFreeLongText1, out str)) {
			str = narratorFreeLongText1;
		}
		uiNpc.Show(ENarrator.Bjorn, str, true, narratorFreeHideTime);

		// Each narrator line blocks the coroutine until the narrator form is no longer visible.
		while(uiNpc.IsVisible) {
			yield return null;
		}

		// Show shop energy
		UIFormShopEnergy ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>();
		ui.SetVisibility(true);

		str = string.Empty;
		if(!Localization.TryGet(narratorFreeLongText2, out str)) {
			str = narratorFreeLongText2;
		}
		uiNpc.Show(ENarrator.Bjorn, str, true, narratorFreeHideTime);

		while(uiNpc.IsVisible) {
			yield return null;
		}

		// Complete
		MonoSingleton<Energy>.Instance.AddEnergy(MonoSingleton<Energy>.Instance.Maximum, false);
		Prefs.SetFreeEnergyCount(Prefs.GetFreeEnergyCount() + 1);
		rt.SetParent(parentRt, false);
		rt.localScale = Vector3.one;
		rt.SetSiblingIndex(siblingIndex);

		Stop();
	}
	#endregion
}
