/*
 * Runs a daily treasure hunt. Once a configured number of minutes has passed since the last
 * collection and a configured level is unlocked, it places the shared chest at a random spot among
 * the unlocked worlds and announces it with narrator text. Clicking the chest stores the click
 * time, passes it to the local notification manager and runs DoTomorrow. DoTomorrow shows a random
 * reward in the gift form, then the tomorrow text, before registering notifications.
 * onStateChanged reports true when a chest appears and false when it is taken.
 */
using System.Collections;
using UnityEngine;

public class MapDailyTreasure : MonoBehaviour
{
    /// <summary>
    /// Preferences key for the last collection time, read in Awake and written in OnClicked.
    /// </summary>
    private const string prefKey = "DailyTreasureTime";

    [Header("Use")]
    [SerializeField]
    private bool use = true;
    [Header("Chest")]
    [SerializeField]
    private MapChest chest;
    [Header("Positions")]
    [SerializeField]
    private Transform rootPositions;

    [Header("Tomorrow")]
    [SerializeField]
    private float notificationPromptDelay = 1.5f;

    [Header("Text")]
    [SerializeField]
    [PALocalization]
    private string pirateFirstTime = string.Empty;
    /// <summary>
    /// Indexed by a position's world number, so it needs an entry for every world that has a
    /// position.
    /// </summary>
    [SerializeField]
    private string[] pirateTextKeys = new string[3];
    [SerializeField]
    private float pirateSearchHideTime = 10;
    [SerializeField]
    [PALocalization]
    private string pirateTomorrowKey = string.Empty;
    [SerializeField]
    private float pirateTomorrowHideTime = 10;

    private MapChestPosition[] positions = new MapChestPosition[0];
    private System.DateTime lastActivationTime;
    /// <summary>
    /// Set when placement starts. This class never sets it back, so Update starts placement at most
    /// once per instance, and ShowNarrator uses it to tell an active hunt from a wait.
    /// </summary>
    private bool isSettingChest;
    /// <summary>
    /// Index of the position used by the last placement, which ShowNarrator reads.
    /// </summary>
    private int lastIndex = -1;

    public System.Action<bool> onStateChanged;

    private void Awake()
    {
        positions = rootPositions.GetComponentsInChildren<MapChestPosition>();
        // Sorting by ascending world lets GetLastIndex scan from the end for the last usable
        // position.
        System.Array.Sort(positions, (mcp0, mcp1) =>
        {
            return mcp0.World.CompareTo(mcp1.World);
        });

        lastActivationTime = Prefs.GetDateTime(prefKey);
        if (MonoSingleton<LocalNotificationManager>.Instance != null)
        {
            MonoSingleton<LocalNotificationManager>.Instance.DailyNotification.SetLastActivationTime(lastActivationTime);
        }

        // The chest stays hidden until DoSetChest places it.
        chest.gameObject.SetActive(false);
        chest.onClick += OnClicked;
    }

    private void OnDestroy()
    {
        if (chest != null)
        {
            chest.onClick -= OnClicked;
        }

        onStateChanged = null;
    }

    private void Update()
    {
        if (!use)
        {
            return;
        }

        var configuration = DataStorage.Configuration;
        // IsAfter gets the last activation time and the configured DailyChestMinutes. Placement
        // also requires the configured unlock level to exist and be unlocked.
        if (!isSettingChest && DateTimeHelper.IsAfter(lastActivationTime, 0, configuration.DailyChestMinutes, 0))
        {
            var world = DataStorage.Worlds.Get(configuration.DailyUnlockWorldId);
            if (world != null)
            {
                var li = world.Get(configuration.DailyUnlockLevelId);
                if (li != null && li.IsUnlocked)
                {
                    SetChest(-1);
                }
            }
        }
    }

    public void SetChest(int index = -1)
    {
        isSettingChest = true;
        StartCoroutine(DoSetChest(index));
    }

    /// <summary>
    /// Static, so it is shared by all instances and survives scene reloads; the placement narrator
    /// shows once until the chest is clicked.
    /// </summary>
    private static bool hasAppeared = false;
    private IEnumerator DoSetChest(int index)
    {
        // Placement waits until the loading screen is gone, the main form is hidden and the
        // narrator render check no longer holds.
        while (LoadingScreenPlay.Instance != null && LoadingScreenPlay.Instance.gameObject.activeSelf)
        {
            yield return null;
        }

        var uiMain = MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>();
        while (uiMain.IsVisible || MonoSingleton<UIManager>.Instance.IsRenderedAfter<UIFormNarrator>())
        {
            yield return null;
        }

        // With index -1, a random usable position is picked. If GetLastIndex returns 2,
        // Random.Range(0, 3) yields 0, 1 or 2.
        if (index == -1)
        {
            // The upper bound is exclusive, so 1 is added to let the last usable position be picked.
            index = Random.Range(0, GetLastIndex() + 1);
        }
        lastIndex = index;

        var mcp = positions[index];

        chest.transform.position = mcp.transform.position;
        chest.interactable = true;
        chest.gameObject.SetActive(true);

        if (!hasAppeared)
        {
            // Show narrator description
            string text = string.Empty;
            string textKey = pirateTextKeys[mcp.World];
            ENarrator narratorType = ENarrator.Quest;

            // The first-time text replaces the world text only on the first appearance, and only
            // while the last unlocked level is in world 0 or below. The first-time flag is set
            // either way.
            if (!Prefs.GetMapDailyHasShownFirstTime())
            {
                Prefs.SetMapDailyHasShownFirstTime(true);

                var li = DataStorage.Worlds.GetLastUnlocked();
                if (li.WorldId <= 0)
                {
                    narratorType = ENarrator.DailyTreasure;
                    textKey = pirateFirstTime;
                }
            }

            if (!Localization.TryGet(textKey, out text))
            {
                text = textKey;
            }

            var ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            ui.Show(narratorType, text, true, pirateSearchHideTime);
            hasAppeared = true;
        }

        if (onStateChanged != null)
        {
            onStateChanged(true);
        }
    }

    private IEnumerator DoTomorrow()
    {
        // Open gift ui
        var ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormGift>();
        // The form is shown first, and SetupChestReward fills it right after.
        ui.SetVisibility(true, false);

        // Generate reward
        SetupChestReward(ui);

        // Wait while visible
        while (ui.IsVisible)
        {
            yield return null;
        }

        // 2. Show NPC text
        var mapCamera = FindObjectOfType<MapCamera>();
        // Camera and UI input are turned off around the narrator call and turned back on right
        // after it.
        mapCamera.SetInputEnabled(false);
        MonoSingleton<UIManager>.Instance.SetInputEnabled(false);

        string text = string.Empty;
        if (!Localization.TryGet(pirateTomorrowKey, out text))
        {
            text = pirateTomorrowKey;
        }

        var uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
        uiNpc.Show(ENarrator.DailyTreasure, text, true, pirateTomorrowHideTime);


        MonoSingleton<UIManager>.Instance.SetInputEnabled(true);
        mapCamera.SetInputEnabled(true);

        // Notifications are registered only after at least notificationPromptDelay seconds and
        // once the narrator has closed.
        yield return new WaitForSeconds(notificationPromptDelay);
        while (uiNpc.IsVisible)
        {
            yield return null;
        }

        if (MonoSingleton<LocalNotificationManager>.Instance != null)
        {
            MonoSingleton<LocalNotificationManager>.Instance.RegisterNotifications();
        }
    }

    private void SetupChestReward(UIFormGift ui)
    {
        Data.ProductContent content = new Data.ProductContent();

        var consumables = DataStorage.Consumables.GetAvailable(false);
        // Random.value lies in 0..1, so a chance of 0.3 gives a consumable about 30% of the time.
        // With no available consumables, soft currency is always given.
        if (Random.value <= DataStorage.Configuration.DailyConsumableDropChance && consumables.Length > 0)
        {
            var co = consumables[Random.Range(0, consumables.Length)];
            content.consumables = new Data.ConsumableContent[1] 
            {
                new Data.ConsumableContent()
                {
                    consumableId = co.Id, consumableAmount = DataStorage.Configuration.DailyConsumableAmount
                }
            };
        }
        else
        {
            content.currencySoftAmount = DataStorage.Configuration.DailySoftCurrency;
        }

        ui.Setup(content, false, null);
    }

    /// <summary>
    /// Replays the hunt text for the active chest's world, or the tomorrow text when no chest is
    /// being hunted.
    /// </summary>
    public void ShowNarrator()
    {
        if (chest.isActiveAndEnabled && isSettingChest)    //active chest
        {
            var mcp = positions[lastIndex];

            // Show narrator description
            string text = string.Empty;
            if (!Localization.TryGet(pirateTextKeys[mcp.World], out text))
            {
                text = pirateTextKeys[mcp.World];
            }

            var ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            ui.Show(ENarrator.DailyTreasure, text, true, pirateSearchHideTime);
        }
        else // show timer
        {
            // Show narrator description
            string text = string.Empty;
            if (!Localization.TryGet(pirateTomorrowKey, out text))
            {
                text = pirateTomorrowKey;
            }

            var ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            ui.Show(ENarrator.DailyTreasure, text, true, pirateTomorrowHideTime);
        }
    }

    /// <summary>
    /// Returns the highest index whose world is at or below the last unlocked world, taken as 0
    /// when there is none. Worlds [0, 0, 1, 2] with world 1 unlocked give 2, and 0 is returned when
    /// nothing matches.
    /// </summary>
    private int GetLastIndex()
    {
        var li = DataStorage.Worlds.GetLastUnlocked();
        int worldIndex = li != null ? li.WorldId : 0;

        for (int i = positions.Length - 1; i >= 0; i--)
        {
            if (positions[i].World <= worldIndex)
            {
                return i;
            }
        }

        return 0;
    }

    private void OnClicked(InteractiveMapElement element)
    {
        chest.interactable = false;
        // Resetting the static flag lets the next placement show its narrator again.
        hasAppeared = false;
        lastActivationTime = System.DateTime.UtcNow;
        // Stored in UTC, and Update measures the wait from this time.
        Prefs.SetDateTime(prefKey, lastActivationTime, CPlayerPrefs.EPriority.Important);
        if (MonoSingleton<LocalNotificationManager>.Instance != null)
        {
            MonoSingleton<LocalNotificationManager>.Instance.DailyNotification.SetLastActivationTime(lastActivationTime);
        }

        // Log to analytics
        Analytics.LogDailyReward();

        if (onStateChanged != null)
        {
            onStateChanged(false);
        }
        StartCoroutine(DoTomorrow());
    }
}
