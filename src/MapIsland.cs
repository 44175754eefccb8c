/*
 * An island that sets up every child map element and ticks them only while the given camera bounds
 * overlap it, so elements outside the view are not updated.
 */
using UnityEngine;

public class MapIsland : MapCameraElement
{
    private MapElement[] elements = new MapElement[0];

    public override void Setup()
    {
        base.Setup();

        elements = GetComponentsInChildren<MapElement>();
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].Setup();
        }
    }

    public override void DoUpdate(Bounds bounds, float deltaTime)
    {
        base.DoUpdate(bounds, deltaTime);

        if (!HasCollision(bounds))
        {
            return;
        }

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].DoUpdate(deltaTime);
        }
    }
}
