using UnityEngine;

/// <summary>
/// The level HUD. Its pause button fills and opens the pause screen in place of the HUD; its
/// consumables button opens the boost shop, which pauses the level itself; a tap on a boost's
/// button uses one of the boost and applies it (with none left nothing happens).
/// </summary>
public class UIFormGame : UIForm
{
	[Header("Buttons")]
	[SerializeField] private UIButton pauseButton = null;
	[SerializeField] private UIButton consumablesButton = null;
	[SerializeField] private UILockableConsumable[] consumableButtons = new UILockableConsumable[0];

	protected override void Awake()
	{
		base.Awake();

		pauseButton.onClicked += OnPauseButtonClicked;
		consumablesButton.onClicked += OnConsumablesButtonClicked;
		for (int i = 0; i < consumableButtons.Length; i++)
		{
			consumableButtons[i].onClicked += OnConsumableButtonClicked;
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

	private void OnConsumableButtonClicked(UILockableConsumable button, int consumableId)
	{
		// Only a boost the ConsumableLoader set up (enabled and unlocked) is used.
		Data.Consumable consumable = DataStorage.Consumables.Get(consumableId);
		if (System.Array.IndexOf(DataStorage.Consumables.GetAvailable(false), consumable) >= 0 && consumable.UseItem())
		{
			consumable.Apply();
		}
	}
}
