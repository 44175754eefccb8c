/*
 * A map chest that stays hidden once collected. When it is hidden through its hide modifier, it
 * opens the gift form with the content matched by contentId. Awake resolves the content from the
 * world-chest or map-chest list and reads the collected flag from preferences, and Update ticks
 * the modifiers each frame. Callers use IsUnlockable to decide whether a reached level opens the
 * chest, Hide to play the animation, and SetAsCollected to record collection.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class MapChest : InteractiveMapElement
{
    [SerializeField]
    private bool isWorldChest = false;

    [Header("Hide")]
    [SerializeField]
    private MapModifier hideModifier;
    private bool isCollected;

    [Header("Content id")]
    [SerializeField]
    private string contentId = string.Empty;
    [SerializeField]
    private string chestId = string.Empty;

    [Header("Unlock properties")]
    [SerializeField]
    private int worldId = -1;
    [SerializeField]
    private int levelId = -1;

    [Header("Animation")]
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("closedModifiers")]
    private MapModifier[] modifiers = new MapModifier[0];

    public int WorldId { get { return worldId; } }
    public int LevelId { get { return levelId; } }

    public Data.ProductContent Content { get; private set; }

    private void Awake()
    {
        hideModifier.onCompleted += OnHideCompleted;

        // The first content whose id matches wins. With no match, Content stays null and no gift
        // form opens.
        Data.ProductContent[] contents = isWorldChest ? DataStorage.Configuration.MapWorldChestContents : DataStorage.Configuration.MapChestContents;
        for (int i = 0; i < contents.Length; i++)
        {
            if (contentId == contents[i].id)
            {
                Content = contents[i];
                break;
            }
        }

        isCollected = Prefs.GetMapChestCollected(chestId, isWorldChest);
        // A collected chest is deactivated, which stops its Update.
        gameObject.SetActive(!isCollected);
    }

    private void Update()
    {
        for (int i = 0; i < modifiers.Length; i++)
        {
            // The modifiers are advanced from here, with this frame's delta time.
            modifiers[i].DoUpdate(Time.deltaTime);
        }

        hideModifier.DoUpdate(Time.deltaTime);
    }

    /// <summary>
    /// Take a chest at world 1 level 3. A level in world 1 with id 3, or any level in world 2,
    /// unlocks it, but world 1 id 2 does not. The result is false once the chest is collected.
    /// </summary>
    public bool IsUnlockable(Data.LevelInfo li)
    {
        if (isCollected) 
        {
            return false;
        }

        if (worldId < li.WorldId)
        {
            return true;
        }

        if (worldId == li.WorldId && levelId <= li.Id)
        {
            return true;
        }

        return false;
    }

    public void Hide()
    {
        hideModifier.Go(false);
    }

    public void SetAsCollected()
    {
        isCollected = true;
        Prefs.SetMapChestCollected(chestId, isWorldChest, true);
    }

    /// <summary>
    /// Counts a visible gift form as part of the animation, so callers keep waiting until the
    /// player closes it.
    /// </summary>
    public bool IsAnimating()
    {
        if (hideModifier.IsAnimating)
        {
            return true;
        }

        var giftUI = MonoSingleton<UIManager>.Instance.GetForm<UIFormGift>();
        return giftUI != null && giftUI.IsVisible;
    }

    private void OnHideCompleted(MapModifier modifier)
    {
        // The chest is deactivated even when it has no content to show.
        gameObject.SetActive(false);
        if (Content == null)
        {
            return;
        }

        // Show Gift
        var ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormGift>();
        if (ui != null)
        {
            ui.Setup(Content, isWorldChest, OnGiftCollected);
            ui.SetVisibility(true, false);
        }
    }

    private void OnGiftCollected()
    {
        Prefs.SetMapChestCollected(chestId, isWorldChest, true);
    }
}
