using UnityEngine;

/// <summary>
/// A dialog over the level's consumables screen: while it is up, closing the consumables does not
/// start the countdown. The close button closes it.
/// </summary>
public class UIFormConfirmation : UIForm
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
