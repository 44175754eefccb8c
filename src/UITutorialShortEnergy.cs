/*
 * A one-line version of the free-energy tutorial. Under the same conditions it moves the narrator
 * beside UIFormBase's reposition transform and opens the energy shop straight away. It then shows
 * a single narrator line, grants energy, counts the refill and puts the narrator back.
 */
using System.Collections;
using UnityEngine;

public class UITutorialShortEnergy : UITutorial {
	#region Free layout...
	[Header("Free")]
	[SerializeField]
	private string narratorFreeText = "NPC_ENERGY_FREE";
	[SerializeField]
	private float narratorFreeHideTime = 10f;
	#endregion

	#region Methods...
	public override bool Play() {
		// Same gate as the long variant: no running tutorial, zero energy, and fewer free refills
		// used than EnergyFreeCount.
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

		UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();

		// Prepare
		RectTransform rt = uiNpc.GetComponent<RectTransform>();
		RectTransform parentRt = rt.parent as RectTransform;
		// Saved so the narrator returns to its own parent and index once the line is done.
		int siblingIndex = rt.GetSiblingIndex();

		UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
		RectTransform rtBase = uiBase.GetRepositionTransform();
		if(rtBase == null) {
			rtBase = uiBase.transform as RectTransform;
		}

		int otherSiblingIndex = rtBase.GetSiblingIndex();

		rt.SetParent(rtBase.parent, false);
		rt.localScale = Vector3.one;
		// Index plus one puts the narrator directly after the base transform, so it draws above
		// it.
		rt.SetSiblingIndex(otherSiblingIndex + 1);

		// Show shop energy
		UIFormShopEnergy uiEnergy = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>();
		uiEnergy.SetVisibility(true);

		// Start tutorial
		// "We ran of energy again. Thanks for lending me some!"
		string str = string.Empty;
		if(!Localization.TryGet(narratorFreeText, out str)) {
			str = narratorFreeText;
		}
		uiNpc.Show(ENarrator.Bjorn, str, true, narratorFreeHideTime);

		while(uiNpc.IsVisible) {
			yield return null;
		}

		// Complete
		MonoSingleton<Energy>.Instance.AddEnergy(MonoSingleton<Energy>.Instance.Maximum, false);
		// Raising the stored count here is what makes Play refuse once EnergyFreeCount refills are
		// used.
		Prefs.SetFreeEnergyCount(Prefs.GetFreeEnergyCount() + 1);
		rt.SetParent(parentRt, false);
		rt.localScale = Vector3.one;
		rt.SetSiblingIndex(siblingIndex);

		Stop();
	}
	#endregion
}
