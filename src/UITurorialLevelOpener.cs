/*
 * A tutorial that, while the last unlocked level is still unplayed, waits for the map to stop
 * animating and for the form stack to clear, then opens UIFormPlay on that level.
 */
using System.Collections;

public class UITurorialLevelOpener : UITutorial {
	#region Fields...
	private MapRoot root;
	#endregion

	#region Methods...
	/// <summary>
	/// Play this tutorial.
	/// </summary>
	public override bool Play() {
		if(MonoSingleton<UITutorialManager>.Instance.IsPlaying()) {
			return false;
		}

		Data.LevelInfo li = DataStorage.Worlds.GetLastUnlocked();
		if(li.HasPlayed) {
			return false;
		}

		// Kept for DoTutorial; with no MapRoot the animation wait is skipped.
		root = UnityEngine.Object.FindObjectOfType<MapRoot>();

		return base.Play();
	}
	#endregion

	#region Events...
	protected override System.Collections.IEnumerator DoTutorial() {
		yield return StartCoroutine(base.DoTutorial());

		if(root != null) {
			while(root.Animator.IsAnimating) {
				yield return null;
			}
		}
		yield return new UnityEngine.WaitForSeconds(0.2f);

		bool shouldContinue = false;
		while(!shouldContinue) {
			shouldContinue = ShouldContinue();
			yield return null;
		}

		UIFormPlay uiPlay = MonoSingleton<UIManager>.Instance.GetForm<UIFormPlay>();
		uiPlay.SetVisibility(true);

		Data.LevelInfo info = DataStorage.Worlds.GetLastUnlocked();
		Data.Level level = DataStorage.GetLevel(info.LevelId);
		uiPlay.Set(info, level);
    }

	/// <summary>
	/// True when no visible form, leaving out forms that ignore order lookup, sits before or after
	/// UIFormPlay in UIManager's list; with no UIFormPlay registered, both checks are false and it
	/// also returns true.
	/// </summary>
	private bool ShouldContinue() {
		UIManager uim = MonoSingleton<UIManager>.Instance;
		bool isFormBefore = uim.IsRenderedBefore<UIFormPlay>();
		bool isFormAfter = uim.IsRenderedAfter<UIFormPlay>();

		return (!isFormBefore && !isFormAfter);
	}
	#endregion
}
