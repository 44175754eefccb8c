using UnityEngine;

/// <summary>
/// The energy shop; its products do the buying. The close button closes it.
/// </summary>
public class UIFormShopEnergy : UIForm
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
