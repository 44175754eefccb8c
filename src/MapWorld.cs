/*
 * A map world that sets up and updates its child islands and tracks whether the camera bounds
 * overlap it. Islands update only while the world is visible. GetCameraPercentage tells what share
 * of the camera height the world covers.
 */
using UnityEngine;

public class MapWorld : MapCameraElement
{
    [SerializeField]
    [Header("Identifier")]
    private int _worldId;
    [SerializeField]
    [Header("Boat")]
    private MapBoat _boat;
    [SerializeField]
    [Header("Particles")]
    private GameObject particlesParent;
    [SerializeField]
    [Header("Padding")]
    private RectOffset boundsPadding = new RectOffset();

    [Header("Ocean")]
    [SerializeField]
    private Color _oceanColor = Color.white;

    private MapIsland[] islands = new MapIsland[0];

    public int WorldId { get { return _worldId; } }
    public MapBoat Boat { get { return _boat; } }
    public Color OceanColor { get { return _oceanColor; } }
    public bool IsVisible { get; private set; }

    public override void Setup()
    {
        islands = GetComponentsInChildren<MapIsland>();
        for (int i = 0; i < islands.Length; i++)
        {
            islands[i].Setup();
        }

        Data.LevelInfo li = DataStorage.Worlds.GetLastUnlocked();
        // Particles play only for worlds up to one past the last unlocked world. With world 2 last
        // unlocked, worlds 0 to 3 play and world 4 does not.
        if (li.WorldId + 1 < _worldId || particlesParent == null)
        {
            return;
        }

        var particles = particlesParent.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
    }

    public override void DoUpdate(Bounds bounds, float dt)
    {
        // Update visibility
        base.DoUpdate(bounds, dt);
        // Visibility is refreshed on each update, and the islands are skipped while it is false.
        IsVisible = HasCollision(bounds);
        if (!IsVisible)
        {
            return;
        }

        for (int i = 0; i < islands.Length; i++)
        {
            islands[i].DoUpdate(bounds, dt);
        }
    }

    /// <summary>
    /// Measures the overlap of the camera's vertical span with YMin..YMax as a share of camera
    /// height. A camera spanning 0..10 and a world spanning 4..20 give min 4 and max 10, so 6/10 =
    /// 0.6.
    /// </summary>
    public float GetCameraPercentage(Bounds bounds)
    {
        if (!HasCollision(bounds))
        {
            return 0;
        }

        float y = bounds.size.y;
        float min = Mathf.Max(bounds.min.y, YMin);
        float max = Mathf.Min(bounds.max.y, YMax);
        min -= bounds.min.y;
        max -= bounds.min.y;

        return (max - min) / y;
    }
}
