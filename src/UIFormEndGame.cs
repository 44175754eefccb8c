using System.Collections;
using UnityEngine;

/// <summary>
/// Displays an appropriate message to the player, for when they win or lost.
/// It reassures them on what they've just accomplished, and gives them benefits on completing.
/// </summary>
public class UIFormEndGame : UIForm
{
	private enum EPage : byte { Reward, Highscore }

	[Header("Pages")]
	[SerializeField] private UISubClaimReward subClaimReward = default;
	[SerializeField] private UISubHighscore subHighscore = default;
	
	[Header("Banner")]
	[SerializeField] private UIBanner banner = default;
	[SerializeField, PALocalization] private string bannerSuccess = "You did it!";
	[SerializeField, PALocalization] private string bannerFailure = "You failed me!";

	[Header("Animation")]
	[SerializeField] private float pageChangeDelay = 2f;
	
	//	UNITY METHODS	--------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		
		subClaimReward.onCompleted += OnClaimRewardCompleted;
		
		LevelController.Instance.onLevelLoaded += OnLevelLoaded;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (LevelController.Instance != null)
		{
			LevelController.Instance.onLevelLoaded -= OnLevelLoaded;
		}
	}

	//	METHODS ---------------------------------------------------------------
	public void Setup(Data.Objective[] objectives, int points, bool success)
	{
		SetVisibility(true);
		
		// Check if we have a 'no reward' here
		int totalRewards = 0;
		for (int i = 0; i < objectives.Length; i++)
		{
			Data.Objective objective = objectives[i];

			// Counts only unlocked objectives that are fulfilled but not yet collected; these
			// decide whether the reward page is shown.
			if (objective.IsFulfilled() && !objective.IsCollected && objective.IsUnlocked)
			{
				totalRewards += 1;
			}
		}

		string text = string.Empty;
		string bannerKey = success ? bannerSuccess : bannerFailure;
		if (!Localization.TryGet(bannerKey, out text))
		{
			text = bannerKey;
		}
		
		// Set the win/lose banner in here
		if (success)
		{
			// Banner style 0 marks a win and 1 a loss.
			this.banner.Set(text, 0);
		}
		else
		{
			this.banner.Set(text, 1);
		}

		// Display the right pages
		subClaimReward.SetVisibility(0f, success && totalRewards != 0, true);
		subHighscore.SetVisibility(0f, !subClaimReward.IsVisible, true);

		// Setup the pages first
		if (subClaimReward.IsVisible)
		{
			subClaimReward.Setup(objectives, points, success);
			subClaimReward.SetVisibility(0f, true);

			UIFormBase ui = UIManager.Instance.GetForm<UIFormBase>();
			// Input stays off while rewards are being claimed; hiding this form re-enables it.
			ui.SetInputEnabled(false);
		}

		subHighscore.Setup(objectives, points, success);

		// Play the reward audio
		if (!subClaimReward.IsVisible)
		{
			// No claim reward, play the audio directly
			if (UIAudioController.Instance != null)
			{
				UIAudioController.Instance.MultiStageMusicController.PlayEndSound(true);
			}
		}
	}

	public override void Close()
	{
		// A close during the reward page claims everything instead of leaving, and the page then
		// moves on to the highscore page.
		if (subClaimReward.IsVisible)
		{
			subClaimReward.ClaimAll();
		}
		else if (subHighscore.IsVisible)
		{
			UIManager.Instance.SetInputEnabled(false);

			if (AdsManager.Instance != null)
			{
				AdsManager.Instance.MarkShowOnLoad(Game.Instance.Current == Game.EState.Won);
			}
			SceneChanger.Instance.ChangeTo(EScene.Main, false);
		}
	}
	
	//	ANIMATION METHODS -----------------------------------------------------
	private void OnClaimRewardCompleted()
	{
		StartCoroutine(DoChangeFromRewardToHighscore());
		
		// Play the win audio
		if (UIAudioController.Instance != null)
		{
			UIAudioController.Instance.MultiStageMusicController.PlayEndSound(true);
		}
	}

	private IEnumerator DoChangeFromRewardToHighscore()
	{
		// Holds the reward page on screen for pageChangeDelay seconds before switching.
		yield return new WaitForSeconds(pageChangeDelay);
		
		// Change the page to highscore visibility
		subClaimReward.SetVisibility(0f, false);
		subHighscore.SetVisibility(0f, true);
	}

	//	CALLBACKS -------------------------------------------------------------
	private void OnLevelLoaded()
	{
		SetVisibility(false, true);
	}

	public override void SetVisibility(bool visible, bool immediately = false)
	{
		base.SetVisibility(visible, immediately);
		
		if (!visible)
		{
			UIFormBase ui = UIManager.Instance.GetForm<UIFormBase>();
			ui.SetInputEnabled(true);
		}
	}
}
