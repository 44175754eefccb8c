using System;
using UnityEngine;

/// <summary>
/// The area of the map the camera may show (MapRoot.Restrictions). A flexible side may be longer
/// than the view, so the camera can move along it; a side that is not flexible is matched by the
/// view exactly.
/// </summary>
[Serializable]
public class MapRestrictions
{
    public bool useFlexibleWidth = true;
    public bool useFlexibleHeight = true;

    [SerializeField]
    private Vector2 center = Vector2.zero;
    [SerializeField]
    private Vector2 size = new Vector2(20f, 10f);

    /// <summary>
    /// The largest orthographic size whose view fits the area: with both sides flexible (or
    /// neither) the view fits inside, otherwise it spans the side that is not flexible.
    /// </summary>
    public float GetMaxOrthographicSize(Camera camera)
    {
        float byHeight = size.y * 0.5f;
        float byWidth = size.x * 0.5f / camera.aspect;

        if (useFlexibleWidth == useFlexibleHeight)
        {
            return Mathf.Min(byHeight, byWidth);
        }
        return useFlexibleHeight ? byWidth : byHeight;
    }

    /// <summary>
    /// The positions the camera's centre may take with a view of this size, so that the view stays
    /// inside the area. A view larger than the area along a side leaves only the centre on it.
    /// </summary>
    public Bounds CalculateMovableArea(Vector2 cameraSize)
    {
        Vector2 movable = new Vector2(Mathf.Max(size.x - cameraSize.x, 0f), Mathf.Max(size.y - cameraSize.y, 0f));
        return new Bounds(center, movable);
    }

    /// <summary>
    /// The camera position nearest to this point that the camera, at its current zoom, may take.
    /// </summary>
    public Vector2 GetPoint(MapCamera camera, Vector2 position)
    {
        Bounds bounds = CalculateMovableArea(camera.GetBounds().size);
        return new Vector2(Mathf.Clamp(position.x, bounds.min.x, bounds.max.x), Mathf.Clamp(position.y, bounds.min.y, bounds.max.y));
    }
}
