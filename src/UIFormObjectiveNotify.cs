/*
 * Shows a pop-up notification each time a level objective becomes fulfilled but is not yet
 * collected, and stacks the visible pop-ups vertically. When a level loads, it subscribes to every
 * objective's change event and pre-creates hidden notifications into a pool. When an objective
 * qualifies, a pooled notification of the matching kind moves to the active list, is placed at the
 * hidden position and is shown. Update lays out the active notifications each frame and returns
 * any that have turned inactive to the pool, while a level restart moves all active ones back to
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains functionality to display notifications when an objective is collected.
/// This should ONLY be used for objectives that have a question condition.
/// If an objective is collected through direct chain condition, it would be triggered when
/// the current objective is fulfilled, skipping all the ones in between. Eww.
/// </summary>
public class UIFormObjectiveNotify : UIForm
{
    /// <summary>
    /// Point notifications come from pointPrefab and quest notifications from questPrefab.
    /// GetAvailable matches pooled instances on IsPointNotification.
    /// </summary>
    [Header("Prefab")]

    [SerializeField] private UIObjectiveNotification pointPrefab = null;
    [SerializeField] private UIObjectiveNotification questPrefab = null;

    [Header("Root")]

    [SerializeField] private RectTransform rootTransform = null;

    /// <summary>
    /// The newest visible notification targets yStartPosition, and each older visible one sits a
    /// further ySpacing along y. yHiddenPosition is where a notification is placed just before it
    /// is shown.
    /// </summary>
    [Header("Positioning")]

    [SerializeField] private int yStartPosition = 0;
    [SerializeField] private int yHiddenPosition = 0;
    [SerializeField] private int ySpacing = 128;

    /// <summary>
    /// Notifications in use, oldest first, because GetAvailable appends to the end.
    /// </summary>
    private List<UIObjectiveNotification> notifications = new List<UIObjectiveNotification>(4);
    /// <summary>
    /// Hidden notifications waiting to be reused. Both Create overloads add here first.
    /// </summary>
    private List<UIObjectiveNotification> availableNotifications = new List<UIObjectiveNotification>(4);

    protected override void Awake()
    {
        base.Awake();
        MonoSingleton<LevelController>.Instance.onLevelLoaded += OnLevelLoaded;
        MonoSingleton<LevelController>.Instance.onLevelUnloaded += OnLevelUnloaded;
        MonoSingleton<LevelController>.Instance.onLevelRestarted += OnLevelRestarted;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (MonoSingleton<LevelController>.Instance != null)
        {
            MonoSingleton<LevelController>.Instance.onLevelLoaded -= OnLevelLoaded;
            MonoSingleton<LevelController>.Instance.onLevelUnloaded -= OnLevelUnloaded;
            MonoSingleton<LevelController>.Instance.onLevelRestarted -= OnLevelRestarted;

            // Removes the per-objective handlers that OnLevelLoaded added to whichever level is
            // current when this form is destroyed.
            Data.LevelInfo levelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
            if (levelInfo != null)
            {
                for (int i = 0; i < levelInfo.Objectives.Length; ++i)
                {
                    levelInfo.Objectives[i].onValueChanged -= OnObjectiveValueChanged;
                }
            }
        }
    }

    private void Update()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited, and so the newest
        // notification gets visibleIndex 0. With [A, B, C] all active, yStartPosition 0 and
        // ySpacing 128, C targets 0, B 128 and A 256. If B is inactive, it moves to the pool and A
        // targets 128.
        int notificationsToProcess = notifications.Count - 1;
        int visibleIndex = 0;
        while (notificationsToProcess >= 0)
        {
            UIObjectiveNotification notification = notifications[notificationsToProcess];
            // A notification that has deactivated its own GameObject is finished and goes back to
            // the pool.
            if (notification.gameObject.activeSelf)
            {
                notification.SetTargetPosition(yStartPosition + (ySpacing * visibleIndex));
                ++visibleIndex;
            }
            else // Recycle this!
            {
                notifications.RemoveAt(notificationsToProcess);
                availableNotifications.Add(notification);
            }
            --notificationsToProcess;
        }
    }

    /// <summary>
    /// Builds a new hidden notification under rootTransform and leaves it in the pool. A caller
    /// that needs it at once must take it out again.
    /// </summary>
    private UIObjectiveNotification Create(bool isPointNotification)
    {
        UIObjectiveNotification notification = Instantiate(isPointNotification ? pointPrefab : questPrefab);
        RectTransform notificationTransform = notification.GetComponent<RectTransform>();
        notificationTransform.SetParent(rootTransform);
        notificationTransform.localScale = Vector3.one;
        notificationTransform.localPosition = Vector3.zero;

        availableNotifications.Add(notification);
        notification.Hide(true);
        return notification;
    }

    /// <summary>
    /// Works like the other Create, but a point notification also gets starCount through
    /// SetStarCount.
    /// </summary>
    private UIObjectiveNotification Create(int starCount, bool isPointNotification)
    {
        UIObjectiveNotification notification = null;
        if (isPointNotification)
        {
            notification = Instantiate(pointPrefab);
            notification.SetStarCount(starCount);
        }
        else
        {
            notification = Instantiate(questPrefab);
        }

        RectTransform notificationTransform = notification.GetComponent<RectTransform>();
        notificationTransform.SetParent(rootTransform);
        notificationTransform.localScale = Vector3.one;
        notificationTransform.localPosition = Vector3.zero;

        availableNotifications.Add(notification);
        notification.Hide(true);
        return notification;
    }

    /// <summary>
    /// Takes the first pooled notification of the requested kind and moves it to the active list,
    /// or builds one when none match.
    /// </summary>
    private UIObjectiveNotification GetAvailable(bool isPointNotification)
    {
        for (int i = 0; i < availableNotifications.Count; ++i)
        {
            UIObjectiveNotification notification = availableNotifications[i];
            if (notification.IsPointNotification != isPointNotification)
            {
                continue;
            }
            
            availableNotifications.RemoveAt(i);
            notifications.Add(notification);
            return notification;
        }

        UIObjectiveNotification newNotification = Create(isPointNotification);
        notifications.Add(newNotification);
        // Create added the new instance at the end of the pool, so removing the last entry takes
        // it back out.
        availableNotifications.RemoveAt(availableNotifications.Count - 1);
        return newNotification;
    }

    private void OnLevelLoaded()
    {
        Data.LevelInfo levelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
        for (int i = 0; i < levelInfo.Objectives.Length; ++i)
        {
            Data.Objective objective = levelInfo.Objectives[i];
            objective.onValueChanged += OnObjectiveValueChanged;
            if (!objective.IsCollected)
            {
                // Objectives at index 0 to 2 get point notifications with their index as star
                // count, and later ones get quest notifications. Already collected objectives get
                // none.
                Create(i, i < 3 ? true : false);
            }
        }
    }

    private void OnLevelUnloaded()
    {
        // Only notifications in the active list are destroyed here. The pool keeps its entries.
        for (int i = 0; i < notifications.Count; ++i)
        {
            Destroy(notifications[i].gameObject);
        }
        notifications.Clear();
    }

    private void OnLevelRestarted()
    {
        for (int i = 0; i < notifications.Count; ++i)
        {
            UIObjectiveNotification notification = notifications[i];
            notification.Clear();
            // Inserting at i puts the cleared notifications at the front of the pool, in their
            // active order and ahead of notifications already pooled.
            availableNotifications.Insert(i, notification);
        }
        notifications.Clear();
    }

    private void OnObjectiveValueChanged(Data.Objective o)
    {
        // Reacts only to an objective that is fulfilled and not yet collected.
        if (o.IsCollected || !o.IsFulfilled())
        {
            return;
        }

        bool isQuest = MonoSingleton<LevelController>.Instance.CurrentInfo.IsQuest(o);
        // Quest objectives use quest notifications, and all others use point notifications.
        UIObjectiveNotification notification = GetAvailable(!isQuest);
        notification.Set(o, MonoSingleton<LevelController>.Instance.CurrentInfo.IsQuest(o));
        // Starts the notification at yHiddenPosition. The next Update gives it its stacked target.
        notification.SetTargetPosition(yHiddenPosition, true);
        notification.Show();

        // Orders siblings to match the active list, so newer notifications draw over older ones,
        // since later siblings render on top in Unity UI.
        for (int i = 0; i < notifications.Count; ++i)
        {
            notifications[i].GetComponent<RectTransform>().SetSiblingIndex(i);
        }
    }
}
