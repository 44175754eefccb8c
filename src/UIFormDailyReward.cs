/*
 * Runs the daily-reward window. It fills one element per configured day, claims today's reward
 * through the DailyReward component, and redraws itself from the static DailyReward events.
 * OnDayChanged is the full reset path: it places the claim button on the current day's slot, or on
 * the next slot once the reward is collected, switches between the claim label and the countdown,
 * and gives every element a state. The onCollected handler locks input and pauses CPlayerPrefsSave
 * auto-save while DoMoveClaimButton slides the button to the next slot. The end of that coroutine,
 * or a later OnDayChanged, turns input and auto-save back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFormDailyReward : UIForm
{
    [Header("Reference")]
    [SerializeField] private DailyReward reward;

    [SerializeField]
    [Header("Close")]
    private UIButton closeButton;

    [SerializeField] private UIButtonBehaviour claimButton;
    [SerializeField] private Text claimButtonText;

    [SerializeField]
    [Header("Claim - Timer")]
    private GameObject claimTimeObj;

    [SerializeField] private Text claimTimeHourText;
    [SerializeField] private Text claimTimeMinuteText;
    [SerializeField] private Text claimTimeSecondText;

    [Header("Elements")]
    [SerializeField] private UIDailyElement[] elements = new UIDailyElement[0];

    [Header("Claim")]
    [SerializeField] private RectTransform[] claimButtonPositions = new RectTransform[0];

    /// <summary>
    /// Seconds the slide takes; DoMoveClaimButton steps by 1 / this value per second, so 0.5 moves
    /// twice as fast as the default.
    /// </summary>
    [SerializeField] private float claimButtonMoveDuration = 1.0f;

    protected override void Awake()
    {
        base.Awake();

        Data.DailyProduct[] dayContents = DataStorage.Configuration.DailyContent;

        for (int i = 0; i < elements.Length; i++)
        {
            UIDailyElement element = elements[i];
            element.Setup(i + 1, dayContents[i]);
        }

        claimButton.onClicked += OnClaimButtonClicked;
        closeButton.onClicked += OnCloseButtonClicked;

        // These are static events, so OnDestroy removes the handlers; otherwise the events would
        // keep calling a destroyed form.
        DailyReward.onDayChanged += OnDayChanged;
        DailyReward.onCollected += OnCollected;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        DailyReward.onDayChanged -= OnDayChanged;
        DailyReward.onCollected -= OnCollected;
    }

    private void Update()
    {
        // The countdown only ticks after today's reward is collected. Whole TotalHours are used for
        // the hour field, so a 26h 5m wait shows "26", not "02".
        if (DailyReward.Collected)
        {
            System.TimeSpan ts = DailyReward.GetTimeTillNext();
            claimTimeHourText.text = ((int)ts.TotalHours).ToString("#00");
            claimTimeMinuteText.text = ts.Minutes.ToString("00");
            claimTimeSecondText.text = ts.Seconds.ToString("00");
        }
    }

    private void OnCollected()
    {
        // Auto-save stays off until the slide coroutine finishes or OnDayChanged runs; both turn
        // it back on together with input.
        CPlayerPrefsSave.SetAutoSave(false);

        SetInputEnabled(false);
        claimButton.interactable = false;
        claimButtonText.gameObject.SetActive(false);
        claimTimeObj.SetActive(true);

        for (int i = 0; i < elements.Length; i++)
        {
            UIDailyElement element = elements[i];
            // Only the element that OnDayChanged left Active (today, not yet collected) switches
            // to its opened look.
            if (element.State == UIDailyElement.EState.Active)
            {
                element.SetState(UIDailyElement.EState.ActiveOpen);
            }
        }

        Vector2 fromPos = claimButtonPositions[DailyReward.Day - 1].anchoredPosition;
        // The button starts on today's slot and heads for the next one. On day 7 with seven slots,
        // from is slot 6 and the clamp keeps to at slot 6, so the button does not move.
        Vector2 toPos = claimButtonPositions[Mathf.Clamp(DailyReward.Day, 0, claimButtonPositions.Length - 1)].anchoredPosition;
        StartCoroutine(DoMoveClaimButton(fromPos, toPos));
    }

    private void OnDayChanged(int currentDay, bool collected)
    {
        // Cancels any running slide, so a stale lerp cannot overwrite the absolute placement set
        // below.
        StopAllCoroutines();

        SetInputEnabled(true);
        CPlayerPrefsSave.SetAutoSave(true);

        claimButton.interactable = !collected;
        RectTransform rt = claimButton.GetComponent<RectTransform>();
        // With currentDay 3 and not collected, the button sits on slot 2. Once collected it sits
        // on slot 3, which is where the slide in OnCollected ends.
        RectTransform rtTarget = claimButtonPositions[Mathf.Clamp(currentDay - 1, 0, claimButtonPositions.Length - 1)];
        if (collected)
        {
            rtTarget = claimButtonPositions[Mathf.Clamp(currentDay, 0, claimButtonPositions.Length - 1)];
        }
        rt.anchoredPosition = rtTarget.anchoredPosition;

        claimButtonText.gameObject.SetActive(!collected);
        claimTimeObj.SetActive(collected);

        for (int i = 0; i < elements.Length; i++)
        {
            UIDailyElement.EState state = UIDailyElement.EState.Normal;
            UIDailyElement element = elements[i];
            // Past days are greyed out, today is Active or InactiveOpen depending on collected,
            // and later days stay Normal.
            if (element.Day < currentDay)
            {
                state = UIDailyElement.EState.Inactive;
            }
            else if (element.Day == currentDay)
            {
                state = collected ? UIDailyElement.EState.InactiveOpen : UIDailyElement.EState.Active;
            }
            else
            {
                state = UIDailyElement.EState.Normal;
            }

            elements[i].SetState(state);
        }
    }

    private void OnClaimButtonClicked(object[] objs)
    {
        // Day is 1-based, so day 1 uses elements[0].
        UIDailyElement element = elements[DailyReward.Day - 1];
        element.SetState(UIDailyElement.EState.ActiveOpen);

        reward.Collect(element.SoftCurrency, element.EnergyValue, element.Consumable, element.ConsumableAmount);
        // Disabled at once; only OnDayChanged re-enables it, and only for a day that is not
        // collected.
        claimButton.interactable = false;
    }

    private void OnCloseButtonClicked(object[] objs)
    {
        SetVisibility(false);
    }

    private IEnumerator DoMoveClaimButton(Vector2 from, Vector2 to)
    {
        float time = 0.0f;
        // time runs from 0 to 1 over claimButtonMoveDuration seconds, and SmoothStep eases both
        // ends of the motion.
        float mult = 1.0f / claimButtonMoveDuration;
        RectTransform rt = claimButton.GetComponent<RectTransform>();
        while (time < 1.0f)
        {
            time += Time.deltaTime * mult;
            rt.anchoredPosition = Vector2.Lerp(from, to, Mathf.SmoothStep(0.0f, 1.0f, time));
            yield return null;
        }

        // The loop stops on the first frame where time passes 1, so the button is pinned exactly
        // to the target.
        rt.anchoredPosition = to;
        // Input and auto-save come back 1.5 seconds after the button lands.
        yield return new WaitForSeconds(1.5f);

        SetInputEnabled(true);
        CPlayerPrefsSave.SetAutoSave(true);
        yield return null;
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (!visible)
        {
            // Stopping the slide on hide means its tail never runs, so input and auto-save stay
            // off until the next OnDayChanged.
            StopAllCoroutines();
        }
    }
}
