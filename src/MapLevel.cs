using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level on the map: its look follows its state (locked, active, completed), it can be hidden and
/// shown with its modifier, it knows which travelling icons stand on it, and a tap reaches its
/// onClick while it is interactable.
/// </summary>
public class MapLevel : InteractiveMapElement
{
    public enum EState
    {
        Locked = 0,
        Active = 1,
        Completed = 2
    }

    [SerializeField, Header("Identifier")]
    private int worldId;
    [SerializeField]
    private int levelId;

    [SerializeField, Header("States")]
    private GameObject lockedObject;
    [SerializeField]
    private GameObject activeObject;
    [SerializeField]
    private GameObject completedObject;
    [SerializeField]
    private GameObject highlightObject;

    [SerializeField, Header("User")]
    private GameObject userObject;

    /// <summary>
    /// Go(false) shows the level, Go(true) hides it.
    /// </summary>
    [SerializeField, Header("Show - Hide")]
    private MapModifier showModifier;

    private readonly List<MapPlayerIcon> users = new List<MapPlayerIcon>();

    public int WorldId { get { return worldId; } }
    public int LevelId { get { return levelId; } }

    public bool IsAnimating
    {
        get { return showModifier != null && showModifier.IsAnimating; }
    }

    /// <summary>
    /// Takes the state from the saved progress: locked, active (the newest, highlighted) or
    /// completed.
    /// </summary>
    public override void Setup()
    {
        Data.World world = DataStorage.Worlds.Get(worldId);
        Data.LevelInfo li = world != null ? world.Get(levelId) : null;

        EState s = EState.Locked;
        if (li != null && li.IsUnlocked)
        {
            s = li.HasPlayed ? EState.Completed : EState.Active;
        }
        SetState(s, s == EState.Active, s != EState.Locked);
    }

    private void Update()
    {
        if (showModifier != null)
        {
            showModifier.DoUpdate(Time.deltaTime);
        }
    }

    /// <param name="isHighlighted">Marks the level as the newest one.</param>
    /// <param name="isInteractable">Lets a tap reach onClick; a locked level never takes taps.</param>
    public void SetState(EState state, bool isHighlighted, bool isInteractable)
    {
        SetActive(lockedObject, state == EState.Locked);
        SetActive(activeObject, state == EState.Active);
        SetActive(completedObject, state == EState.Completed);
        SetActive(highlightObject, isHighlighted);

        interactable = isInteractable && state != EState.Locked;
    }

    public void Show()
    {
        if (showModifier != null)
        {
            showModifier.Go(false);
        }
    }

    public void Hide()
    {
        if (showModifier != null)
        {
            showModifier.Go(true);
        }
    }

    /// <summary>
    /// Tells the level that this icon stands on it.
    /// </summary>
    public void SetUserAtLevel(MapPlayerIcon icon)
    {
        if (!users.Contains(icon))
        {
            users.Add(icon);
        }
        SetActive(userObject, true);
    }

    public void RemoveFromLevel(MapPlayerIcon icon)
    {
        users.Remove(icon);
        SetActive(userObject, users.Count > 0);
    }

    private static void SetActive(GameObject obj, bool active)
    {
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }
}
