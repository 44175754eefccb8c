using UnityEngine;

/// <summary>
/// The settings screen, which holds the game services content. The close button closes it.
/// </summary>
public class UIFormSettings : UIForm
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
