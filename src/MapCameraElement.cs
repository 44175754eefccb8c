using UnityEngine;

/// <summary>
/// Rectangle given by a centre and a size in world units, with empty Setup/DoUpdate hooks for
/// subclasses that react to the camera bounds.
/// </summary>
public class MapCameraElement : MonoBehaviour
{
    [SerializeField, Header("Bounds")]
    protected Vector2 _center = Vector2.zero;
    [SerializeField]
    protected Vector2 _size = Vector2.one;

    [SerializeField, Header("Debug")]
    private Color debugColor = Color.green;

    public Vector2 Center
    {
        get
        {
            return _center;
        }
    }

    public Vector2 Size
    {
        get
        {
            return _size;
        }
    }

    public float XMin
    {
        get
        {
            return _center.x - (_size.x * 0.5f);
        }
    }

    public float XMax
    {
        get
        {
            return _center.x + (_size.x * 0.5f);
        }
    }

    public float YMin
    {
        get
        {
            return _center.y - (_size.y * 0.5f);
        }
    }

    public float YMax
    {
        get
        {
            return _center.y + (_size.y * 0.5f);
        }
    }

    public Bounds Bounds
    {
        get
        {
            return new Bounds(_center, _size);
        }
    }

    public virtual void Setup()
    {

    }

    public virtual void DoUpdate(Bounds bounds, float deltaTime)
    {

    }

    /// <summary>
    /// Check if the camera bounds has some collision with the element bounds.
    /// The camera collision is only a center and a size, so its a perfect rectangle. Look in as an aabb collision.
    /// </summary>
    /// <returns>true if there is a collision, false otherwise</returns>
    public bool HasCollision(Bounds bounds)
    {
        // Touching edges count as a collision, because only strict inequalities reject.
        if (XMax < bounds.min.x || XMin > bounds.max.x)
        {
            return false;
        }
        if (YMax < bounds.min.y || YMin > bounds.max.y)
        {
            return false;
        }

        return true;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = debugColor;

        //top
        Gizmos.DrawLine(new Vector3(XMin, YMax), new Vector3(XMax, YMax));
        //bottom
        Gizmos.DrawLine(new Vector3(XMin, YMin), new Vector3(XMax, YMin));
        //left
        Gizmos.DrawLine(new Vector3(XMin, YMin), new Vector3(XMin, YMax));
        //right
        Gizmos.DrawLine(new Vector3(XMax, YMin), new Vector3(XMax, YMax));
    }
}
