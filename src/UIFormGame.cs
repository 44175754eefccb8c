using UnityEngine;

/// <summary>
/// The level HUD. Its pause button fills and opens the pause screen in place of the HUD; its
/// consumables button opens the boost shop, which pauses the level itself.
/// </summary>
public class UIFormGame : UIForm
{
	[Header("Buttons")]
	[SerializeField] private UIButton pauseButton = null;
	[SerializeField] private UIButton consumablesButton = null;

	protected override void Awake()
	{
		base.Awake();

		if (pauseButton != null)
		{
			pauseButton.onClicked += OnPauseButtonClicked;
		}
		if (consumablesButton != null)
		{
			consumablesButton.onClicked += OnConsumablesButtonClicked;
		}
	}

	private void OnPauseButtonClicked(object[] objs)
	{
		// Setup pauses the level; closing the pause screen shows this form again.
		UIFormPause pause = MonoSingleton<UIManager>.Instance.GetForm<UIFormPause>();
		pause.Setup(MonoSingleton<LevelController>.Instance.CurrentInfo.Objectives);
		pause.SetVisibility(true);

		SetVisibility(false);
	}

	private void OnConsumablesButtonClicked(object[] objs)
	{
		UIFormConsumables consumables = MonoSingleton<UIManager>.Instance.GetForm<UIFormConsumables>();
		consumables.SetVisibility(true);
	}
}
