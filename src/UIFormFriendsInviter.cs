/*
 * Lets the player tick friends and reports the choice through the onSendToFriends callback. One
 * UISelectableFriend widget per friend is added under contentTransform when the Friends singleton
 * reports an update or when the form is shown; existing widgets are matched by Id and are never
 * removed. Scrolling hides widgets that lie outside the mask. Two flags break the feedback loop
 * between the check-all toggle and the single toggles, whose handlers set each other's isOn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFormFriendsInviter : UIForm
{
    [Header("Friends list")]
    [SerializeField]
    private UISelectableFriend selectableFriendsPrefab;

    [SerializeField] private RectTransform contentTransform;
    [SerializeField] private RectTransform maskTransform;

    [Header("UI")]
    [SerializeField] private UIButton backButton;
    [SerializeField] private UIButtonBehaviour sendButton;
    [SerializeField] private GridLayoutGroup gridLayoutGroup;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private Toggle checkAllToggle;

    /// <summary>
    /// Each flag is set while one side writes the other side's toggle, so the onValueChanged that
    /// results is swallowed instead of bouncing back.
    /// </summary>
    private bool ignoreSingleToggle = false;
    private bool ignoreAllToggle = false;

    /// <summary>
    /// Called with (true, ids) on a send and with (false, an array holding only -1) on back.
    /// </summary>
    public Action<bool, long[]> onSendToFriends;

    private UISelectableFriend[] selectableFriends = new UISelectableFriend[0];

    protected override void Awake()
    {
        base.Awake();
        if (MonoSingleton<Friends>.Instance != null)
        {
            MonoSingleton<Friends>.Instance.onUpdated += OnFriendsUpdated;
        }

        backButton.onClicked += OnBackButtonClicked;
        sendButton.onClicked += OnSendButtonClicked;

        checkAllToggle.onValueChanged.AddListener(OnCheckAllToggled);
        scrollRect.onValueChanged.AddListener(OnScrollValueUpdated);
        UpdateFriendsIcons();
    }

    protected override void OnDestroy()
    {
        if (MonoSingleton<Friends>.Instance != null)
        {
            MonoSingleton<Friends>.Instance.onUpdated -= OnFriendsUpdated;
        }
        base.OnDestroy();
    }

    private void OnScrollValueUpdated(Vector2 value)
    {
        UpdateFriendsIcons();
    }

    private void UpdateFriendsIcons()
    {
        if (selectableFriends == null || selectableFriends.Length == 0)
        {
            return;
        }

        float singleItemHeight = gridLayoutGroup.cellSize.y;

        for (int i = 0; i < selectableFriends.Length; i++)
        {
            UISelectableFriend element = selectableFriends[i];
            RectTransform rt = element.RtTransform;

            // Content y grows as the list scrolls up, and item y is negative below the top. A
            // widget is hidden when its bottom lies above the view or its top lies below it.
            // Example with content y 500, cell 100 and mask 400: an item at -350 is hidden (500 >
            // 450), one at -450 is shown, and one at -950 is hidden (950 > 900).
            if (contentTransform.anchoredPosition.y > Mathf.Abs(rt.anchoredPosition.y) + singleItemHeight ||
                Mathf.Abs(rt.anchoredPosition.y) > contentTransform.anchoredPosition.y + maskTransform.rect.height)
            {
                element.SetInvisible();
            }
            else
            {
                element.SetVisible();
            }
        }
    }
    
    private void OnFriendsUpdated()
    {
        Friends.Friend[] allFriends = MonoSingleton<Friends>.Instance.GetAllFriends();

        // Add each button that has not been initialized yet
        for (int i = 0; i < allFriends.Length; i++)
        {
            bool found = false;
            // A linear scan for each friend, so the cost grows with friends times widgets.
            for (int j = 0; j < selectableFriends.Length; j++)
            {
                found = selectableFriends[j].Id == allFriends[i].Id;
                if (found)
                {
                    break;
                }
            }

            if (found)
            {
                continue;
            }

            // Create new widget
            UISelectableFriend widget = Instantiate(selectableFriendsPrefab);
            Friends.Friend friend = allFriends[i];
            // loaded is true only when the friend's Texture is already set when the widget is
            // created; Show refreshes this later through ImageLoadedInMap.
            bool loaded = friend.Texture != null;
            widget.Setup(friend.Id, friend.Name, loaded);

            // Parenting under contentTransform puts the widget into the grid. localScale is reset
            // because SetParent keeps world scale by default.
            widget.transform.SetParent(contentTransform);
            widget.transform.localScale = Vector3.one;
            widget.SelectedToggle.onValueChanged.AddListener(OnFriendToggled);

            ArrayUtility.Add(ref selectableFriends, widget);
        }
    }

    private void OnBackButtonClicked(object[] objs)
    {
        if (onSendToFriends != null)
        {
            onSendToFriends(false, new long[] { -1 });
        }
        SetVisibility(false);
    }

    private void OnSendButtonClicked(object[] objs)
    {
        // Sending with nothing checked does nothing and leaves the form open.
        bool anyChecked = false;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                anyChecked = true;
                break;
            }
        }

        if (!anyChecked)
        {
            return;
        }

        long[] ids = new long[0];
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                ArrayUtility.Add(ref ids, selectableFriends[i].Id);
            }
        }

        if (ids.Length > 0 && onSendToFriends != null)
        {
            onSendToFriends(true, ids);
        }

        SetVisibility(false);
    }

    private void OnFriendToggled(bool value)
    {
        if (ignoreSingleToggle)
        {
            return;
        }

        int checkedCount = 0;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                checkedCount++;
            }
        }

        // Check-all mirrors whether every widget is ticked: unticking one friend clears it, and
        // ticking the last unticked one sets it.
        bool isAllChecked = checkedCount == selectableFriends.Length;
        if (checkAllToggle.isOn != isAllChecked)
        {
            // The flag makes OnCheckAllToggled skip the event this assignment raises; otherwise
            // that handler would set every single toggle to the new value.
            ignoreAllToggle = true;
            checkAllToggle.isOn = isAllChecked;
        }
    }

    private void OnCheckAllToggled(bool value)
    {
        if (ignoreAllToggle)
        {
            ignoreAllToggle = false;
            return;
        }

        // While this is set, the per-widget events raised by the loop are ignored, so check-all is
        // not recomputed halfway through.
        ignoreSingleToggle = true;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            selectableFriends[i].SelectedToggle.isOn = value;
        }
        ignoreSingleToggle = false;
    }

    private void Show()
    {
        // New widgets are created before visibility and image state are refreshed.
        OnFriendsUpdated();

        if (selectableFriends == null)
        {
            return;
        }

        for (int i = 0; i < selectableFriends.Length; i++)
        {
            UISelectableFriend element = selectableFriends[i];
            // f is used without a null check, so every widget Id must still be in the Friends
            // list.
            Friends.Friend f = MonoSingleton<Friends>.Instance.List.GetFriend(element.Id);
            element.ImageLoadedInMap = f.Texture != null;
            element.SetVisible();
        }
        UpdateFriendsIcons();
    }

    private void Hide()
    {
        if (selectableFriends == null)
        {
            return;
        }
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);
        if (visible)
        {
            UpdateFriendsIcons();
        }
        else
        {
            // After the hide animation every widget is made invisible; UpdateFriendsIcons
            // recomputes visibility the next time the form is shown.
            for (int i = 0; i < selectableFriends.Length; i++)
            {
                UISelectableFriend element = selectableFriends[i];
                element.SetInvisible();
            }
        }
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (visible)
        {
            // Runs when the show starts, so widgets exist before the form appears.
            Show();
        }
        else
        {
            Hide();
        }
    }
}
