/*
 * Offers a revive after play stops, paid for in currency at a price chosen by tier, or earned by
 * watching a reward video. Each showing resets a countdown, picks the price for the current tier
 * and then advances the tier, decides whether the video offer appears, swaps the game form for the
 * base form and starts the DoWaitTime coroutine. The countdown pauses while the IAP shop is
 * visible and calls EndGame(false) when it runs out; the close button does the same at once.
 * Paying, or a completed video, stops the countdown and runs DoWaitForPurchase, which after a
 * delay plays a sound, restores the game form and restarts from the current wave.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFormRevive : UIForm
{
    [SerializeField]
    [Header("Text")]
    private Text textPrice = null;

    [SerializeField]
    [Header("Button - Close")]
    private UIButton buttonClose = null;

    [SerializeField]
    [Header("Button - Gold")]
    private UIButtonBehaviour buttonGoldOk = null;

    [Header("Reward Video")]

    [SerializeField]
    private GameObject rewardVideoRootObj = null;

    [SerializeField]
    private UIProductRewardVideo rewardVideoButton = null;

    [SerializeField]
    private UIButtonBehaviour rewardVideoButtonOk = null;

    [Header("Animation")]

    [SerializeField]
    private UISizeModifier modifierSize = null;

    [Header("Timer")]

    [SerializeField]
    private Image timerFill = null;

    [Header("Audio")]

    [SerializeField]
    private EAudioClip revivePaidSuccessClip = EAudioClip.IAPGoldPurchase;

    [SerializeField]
    private EAudioClip reviveAdSuccessClip;

    [Header("Delays")]

    [SerializeField]
    private float delayPaid;

    [SerializeField]
    private float delayAd = 0.5f;

    /// <summary>
    /// Seconds left on the countdown. Start and every showing set it to the configured ReviveTime.
    /// </summary>
    private float currentTime = 5f;

    private Data.Price currentPrice = null;
    /// <summary>
    /// Index of the price for the next showing. SetVisibility advances it and OnLevelRestarted
    /// resets it to 0.
    /// </summary>
    private int currentPriceTier = 0;
    /// <summary>
    /// Set once a video revive succeeds, so the video is not offered again until the level
    /// restarts.
    /// </summary>
    private bool hasUsedRewardVideo = false;

    protected override void Awake()
    {
        base.Awake();

        buttonGoldOk.onClicked += OnButtonPriceClicked;
        buttonClose.onClicked += OnButtonClosedClicked;
        rewardVideoButton.onTransactionCompleted += OnRewardVideoCompleted;
        rewardVideoButton.onAvailabilityChanged += OnRewardVideoAvailabilityChanged;
        rewardVideoButtonOk.onClicked += OnButtonRewardClicked;

        Prefs.onSoftCurrencyChanged += OnSoftCurrencyChanged;
    }

    protected override void Start()
    {
        base.Start();

        if (MonoSingleton<LevelController>.Instance != null)
        {
            MonoSingleton<LevelController>.Instance.onLevelRestarted += OnLevelRestarted;
        }

        SetReviveTime(DataStorage.Configuration.ReviveTime);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Prefs.onSoftCurrencyChanged -= OnSoftCurrencyChanged;

        if (MonoSingleton<LevelController>.Instance != null)
        {
            MonoSingleton<LevelController>.Instance.onLevelRestarted -= OnLevelRestarted;
        }
    }

    private void SetRevivePrice(Data.Price revivePrice)
    {
        // Shows the soft price with group separators, for example 12500 as 12,500 under an English
        // culture.
        textPrice.text = string.Format("{0}", revivePrice.Soft.ToString("#,##0"));
    }

    private void SetReviveTime(float time)
    {
        currentTime = time;
        // The fill shows the remaining share of the full time. With ReviveTime 5 and 2.5 seconds
        // left it is 0.5, and a countdown that overshoots below zero clamps to 0.
        timerFill.fillAmount = Mathf.Clamp01(time / DataStorage.Configuration.ReviveTime);
    }

    private void OnButtonPriceClicked(object[] objs)
    {
        // When the price is affordable, both the soft and hard amounts are deducted. Otherwise the
        // IAP shop opens, and DoWaitTime pauses the countdown while the shop is visible.
        if (currentPrice.IsAffordable(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency()))
        {
            Prefs.RemoveSoftCurrency(currentPrice.Soft);
            Prefs.RemoveHardCurrency(currentPrice.Hard);

            Analytics.LogLevelRevivePrice(currentPriceTier);

            // DoWaitTime was started by name, and Unity can stop a coroutine by name only in that
            // case. DoWaitForPurchase then carries out the revive.
            StopCoroutine("DoWaitTime");
            StartCoroutine("DoWaitForPurchase", false);
        }
        else
        {
            UIFormShopIAP uiIAP = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopIAP>();
            uiIAP.SetVisibility(true, false);
        }
    }

    private void OnButtonRewardClicked(object[] objs)
    {
        // A failed attempt to show the ad disables the video button until an availability change
        // turns it back on.
        if (!rewardVideoButton.ShowAd())
        {
            rewardVideoButtonOk.interactable = false;
        }
    }

    private void OnButtonClosedClicked(object[] objs)
    {
        StopCoroutine("DoWaitTime");
        MonoSingleton<Game>.Instance.EndGame(false);
        SetVisibility(false, false);
    }

    private void OnSoftCurrencyChanged(int value)
    {
        // Any soft currency change, such as a purchase in the shop, restarts the countdown from
        // the full time.
        currentTime = DataStorage.Configuration.ReviveTime;
    }

    private void OnRewardVideoCompleted(bool success, UIProduct product)
    {
        // Ignores completions reported for other products on the same event.
        if (product != rewardVideoButton) return;

        if (success)
        {
            StopCoroutine("DoWaitTime");
            StartCoroutine("DoWaitForPurchase", true);
            hasUsedRewardVideo = true;
            // Hides the video offer, since it cannot be used again in this level.
            rewardVideoRootObj.SetActive(false);
            modifierSize.Go(false, false);
        }
    }

    private void OnRewardVideoAvailabilityChanged(bool available, UIProduct product)
    {
        rewardVideoButtonOk.interactable = available;
    }

    private void OnLevelRestarted()
    {
        currentPriceTier = 0;
        hasUsedRewardVideo = false;
    }

    private IEnumerator DoWaitForPurchase(bool isAd)
    {
        MonoSingleton<UIManager>.Instance.SetInputEnabled(false);
        // Input is off during the delay, so nothing else can be pressed before the revive.
        yield return new WaitForSeconds(isAd ? delayAd : delayPaid);

        MonoSingleton<UIAudioController>.Instance.PlaySfx(isAd ? reviveAdSuccessClip : revivePaidSuccessClip);

        // Switch back to game ui
        UIFormGame uiGame = MonoSingleton<UIManager>.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(true, false);
        UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
        uiBase.SetVisibility(false, false);

        // Restore the game and enemies
        MonoSingleton<UIManager>.Instance.SetInputEnabled(true);
        MonoSingleton<Game>.Instance.RestartFromCurrentWave();
        yield return null;
    }

    private IEnumerator DoWaitTime()
    {
        // Time only runs while the IAP shop is closed, so shopping for currency does not use up
        // the revive window.
        UIFormShopIAP iap = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopIAP>();
        while (currentTime > 0f)
        {
            if (!iap.IsVisible)
            {
                currentTime -= Time.deltaTime;
                SetReviveTime(currentTime);
            }
            yield return null;
        }

        SetVisibility(false, false);
        MonoSingleton<Game>.Instance.EndGame(false);
        yield return null;
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        // Hiding only goes through the base class. Everything below runs on showing.
        if (!visible) return;

        // Stops any countdown or purchase delay left running from a previous showing before
        // starting again.
        StopAllCoroutines();
        SetReviveTime(DataStorage.Configuration.ReviveTime);
        // The price for the current tier is fetched before the tier advances, so the first showing
        // uses tier 0 and the next one uses tier 1.
        currentPrice = DataStorage.Configuration.GetRevivePrice(currentPriceTier);
        currentPriceTier += 1;
        SetRevivePrice(currentPrice);

        if (Debug.isDebugBuild || Application.isEditor)
        {
            Debug.Log("Adsmanager instance is null: " + (MonoSingleton<AdsManager>.Instance == null) + " - hasUsedRewardVideo: " + hasUsedRewardVideo);
        }

        AdsManager ads = MonoSingleton<AdsManager>.Instance;

        if (ads != null)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                Debug.Log("Is rewardVideo available: " + ads.IsRewardVideoAvailable(rewardVideoButton.Placement));
            }

            // The tier has already been increased: with RewardVideoLimit 2 the video is offered on
            // the first two revives. A limit of -1 always turns the video off.
            bool isWithinRewardVideoLimit = DataStorage.Configuration.RewardVideoLimit >= currentPriceTier && DataStorage.Configuration.RewardVideoLimit != -1;
            // The video offer needs a video not yet used, a tier within the limit and an ad
            // available for this button's placement.
            rewardVideoRootObj.SetActive(!hasUsedRewardVideo && isWithinRewardVideoLimit && ads.IsRewardVideoAvailable(rewardVideoButton.Placement));
            modifierSize.Reset(!rewardVideoRootObj.activeSelf);
        }

        UIFormGame uiGame = MonoSingleton<UIManager>.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(false, false);
        UIFormBase uiBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
        uiBase.EnableIAPButton(true);
        uiBase.SetVisibility(true, false);
        
        // Started by name so that StopCoroutine("DoWaitTime") elsewhere can stop it.
        StartCoroutine("DoWaitTime");
    }
}
