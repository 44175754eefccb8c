/*
 * Drives a rewarded-video button for one ad placement. The button starts locked. While it is
 * locked, Update polls the ads manager's cooldown, shows it as a countdown, and unlocks once it
 * reaches zero; availability events from the manager can also lock or unlock it. Showing an ad
 * pauses the game by setting the time scale to zero. The completion handler for the same placement
 * restores the time scale, grants the reward unless custom behaviour is set, notifies listeners
 * and re-reads availability.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIProductRewardVideo : UIProduct
{
	[SerializeField, Header("Ad placements")]
	private Data.EAdPlacement placement;
	/// <summary>
	/// When set, no reward is granted here; onTransactionCompleted still fires, and _content holds
	/// the reward content.
	/// </summary>
	[SerializeField]
	private bool customOnRewardBehaviour;

	[SerializeField, Header("Lockable")]
	private UILockable lockable;

	[Header("Text components"), SerializeField]
	private Text cooldownText;

	[SerializeField]
	private Text incentiveText;

	[SerializeField, PALocalization]
	private string incentiveKey;

	public Data.EAdPlacement Placement
	{
		get
		{
			return this.placement;
		}
	}

	public bool CustomOnRewardBehaviour
	{
		get
		{
			return this.customOnRewardBehaviour;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.Subscribe();
		this.SetAvailability( false );
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.Unsubscribe();
	}

	private void Update()
	{
		// Does nothing in edit mode.
		if ( !Application.isPlaying )
		{
			return;
		}
		if ( this.lockable != null )
		{
			this.lockable.SetLock( !this.IsInteractable );
		}
		if ( !this.IsInteractable )
		{
			AdsManager adsManager = MonoSingleton<AdsManager>.Instance;
			// Without an ads manager, a positive fallback keeps the button locked.
			int cooldown = ( adsManager != null ) ? adsManager.GetRewardVideoCooldown( this.placement ) : 999;
			if ( cooldown <= 0 )
			{
				cooldown = 0;
				this.SetAvailability( true );
			}
			else
			{
				// Splits the seconds. 3725 gives 1 hour, 2 minutes and 5 seconds, shown as
				// "1:02:05"; 125 shows as "02:05" with no hour part.
				int hours = cooldown / 3600;
				int minutes = cooldown % 3600 / 60;
				int seconds = cooldown % 60;
				if ( this.cooldownText != null )
				{
					string countdown = minutes.ToString( "00" ) + ":" + seconds.ToString( "00" );
					if ( hours > 0 )
					{
						countdown = hours + ":" + countdown;
					}
					this.cooldownText.text = countdown;
				}
			}
		}
	}

	protected override void Subscribe()
	{
		base.Subscribe();
		if ( MonoSingleton<AdsManager>.Instance != null )
		{
			MonoSingleton<AdsManager>.Instance.onRewardVideoCompleted += OnRewardVideoCompleted;
			MonoSingleton<AdsManager>.Instance.onRewardVideoAvailabilityChanged += OnRewardVideoAvailabilityChanged;
		}
		Localization.AddListener( new Localization.OnLanguageUpdated( this.OnLanguageUpdate) );
	}

	protected override void Unsubscribe()
	{
		base.Unsubscribe();
		if ( MonoSingleton<AdsManager>.Instance != null )
		{
			MonoSingleton<AdsManager>.Instance.onRewardVideoCompleted -= OnRewardVideoCompleted;
			MonoSingleton<AdsManager>.Instance.onRewardVideoAvailabilityChanged -= OnRewardVideoAvailabilityChanged;
		}
		Localization.RemoveListener( new Localization.OnLanguageUpdated( this.OnLanguageUpdate) );
	}

	public bool ShowAd()
	{
		// Refuses while locked, inactive in the hierarchy, or without an ads manager. The return
		// value tells whether an ad was requested.
		if ( !this.IsInteractable || !this.EnabledInHierarchy() || MonoSingleton<AdsManager>.Instance == null )
		{
			return false;
		}
		// Game time stays frozen until OnRewardVideoCompleted for this placement sets it back to
		// 1.
		Time.timeScale = 0f;
		MonoSingleton<AdsManager>.Instance.ShowRewardVideo( this.placement );
		return true;
	}

	private void SetAvailability(bool available)
	{

        IsInteractable = available;
		if ( this.lockable != null )
		{
			this.lockable.SetLock( !available );
		}
        if (this.onAvailabilityChanged != null)
        {
            onAvailabilityChanged.Invoke(available, this);
        }
    }

	protected override void OnClicked()
	{
		this.ShowAd();
	}

	private void OnRewardVideoCompleted(bool success, Data.RewardVideo reward )
	{
		// Only completions for this button's placement are handled, including the time scale
		// reset.
		if ( reward.Placement.placement != this.placement )
		{
			return;
		}
		Time.timeScale = 1f;
		if ( success )
		{
			this._content = reward.content;
			if ( !this.customOnRewardBehaviour )
			{
				this.AddReward(reward);
			}
			Analytics.LogRewardVideo( placement.ToString() );
		}

        if (onTransactionCompleted != null)
        {
            onTransactionCompleted.Invoke(success, this);
        }

		// Availability is re-read after every completion, success or not. If no video is ready the
		// button locks, and Update shows the cooldown.
		this.SetAvailability( MonoSingleton<AdsManager>.Instance != null && MonoSingleton<AdsManager>.Instance.IsRewardVideoAvailable( this.placement ) );
    }

	private void AddReward(Data.RewardVideo reward)
	{
		if (reward == null)
			return;

		Data.ProductContent content = reward.content;

		// Repeats the placement check, so a call with another placement's reward grants nothing.
		if (reward.Placement.placement != this.placement)
			return;

		if (reward.content.currencySoftAmount > 0)
		{
			Prefs.AddSoftCurrency(content.currencySoftAmount);
		}
		for (int i = 0; i < content.consumables.Length; i++)
		{
			// Entries with consumable id -1 are skipped.
			if (reward.content.consumables[i].consumableId != -1)
			{
				Prefs.AddInventoryItem(content.consumables[i].consumableId, content.consumables[i].consumableAmount);
			}
		}
		// Energy is granted only when the Energy singleton exists and the amount is positive; soft
		// currency likewise needs a positive amount.
		if (MonoSingleton<Energy>.Instance != null && content.energyAmount > 0)
		{
			MonoSingleton<Energy>.Instance.AddEnergy(content.energyAmount, false);
		}
	}

	private void OnRewardVideoAvailabilityChanged(Data.EAdPlacement changedPlacement, bool availableState)
	{
		if ( changedPlacement != this.placement )
		{
			return;
		}
		// The event's own state argument is unused; availability is asked of the manager again.
		bool available = MonoSingleton<AdsManager>.Instance != null && MonoSingleton<AdsManager>.Instance.IsRewardVideoAvailable( this.placement );
		this.SetAvailability( available );
		if ( Debug.isDebugBuild || Application.isEditor )
		{
			Debug.Log( "Reward video available: " + this.IsInteractable );
		}
	}

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();
		if ( MonoSingleton<AdsManager>.Instance == null )
		{
			return;
		}
		Data.RewardVideo rewardVideoByPlacement = MonoSingleton<AdsManager>.Instance.GetRewardVideoByPlacement( this.placement );
		string incentive = string.Empty;
		if ( !Localization.TryGet( this.incentiveKey, out incentive ) )
		{
			incentive = this.incentiveKey;
		}
		// "$1" in the text is replaced by the placement reward's energy amount, so "Watch for $1
		// energy" with 5 reads "Watch for 5 energy".
		if ( incentive.Contains( "$1" ) )
		{
			incentive = incentive.Replace( "$1", rewardVideoByPlacement.content.energyAmount.ToString() );
		}
		if ( this.incentiveText != null )
		{
			this.incentiveText.text = incentive;
		}
	}
}
