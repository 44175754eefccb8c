using UnityEngine;

/// <summary>
/// The in-app purchase shop (coins, gems, energy cap and the starter pack); its products do the buying. The close button closes it.
/// </summary>
public class UIFormShopIAP : UIForm
{
	[Header("Buttons")]
	[SerializeField] private UIButton closeButton = null;

	protected override void Awake()
	{
		base.Awake();

		if (closeButton != null)
		{
			closeButton.onClicked += OnCloseButtonClicked;
		}
	}

	private void OnCloseButtonClicked(object[] objs)
	{
		Close();
	}
}
