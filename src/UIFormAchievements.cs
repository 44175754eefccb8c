using UnityEngine;

/// <summary>
/// The achievements screen, which holds the game services content. The close button closes it.
/// </summary>
public class UIFormAchievements : UIForm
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
