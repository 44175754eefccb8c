using UnityEngine;

/// <summary>
/// The icon that travels between levels: the player's own, or one of the units he left behind.
/// It stands at a level with its offset and remembers which level that is.
/// </summary>
public class MapPlayerIcon : MapIcon
{
    [SerializeField, Header("Player")]
    private bool isPlayer = true;

    [SerializeField, Header("Position")]
    private Vector3 offset = Vector3.zero;

    public bool IsPlayer { get { return isPlayer; } }

    public int WorldId { get; private set; }
    public int LevelId { get; private set; }

    public void SetPosition(MapLevel level)
    {
        transform.position = level.transform.position + offset;
    }

    public void Set(int worldId, int levelId)
    {
        WorldId = worldId;
        LevelId = levelId;
    }

    public void Show()
    {
        Show(true);
    }

    /// <summary>
    /// Hides the icon where it stands on the level; the caller takes it off the level afterwards
    /// with MapLevel.RemoveFromLevel.
    /// </summary>
    public void Hide(MapLevel level, bool immediately = false)
    {
        if (immediately)
        {
            HideImmediately();
        }
        else
        {
            Hide();
        }
    }
}
