using UnityEngine;

/// <summary>
/// One finger (or the mouse, finger id -1) as CInput sees it: where it is, where it started, how far
/// it moved this frame, and which reader has taken it.
/// </summary>
public class CTouch
{
    public int FingerId { get; private set; }
    public Vector2 StartPosition { get; private set; }
    public Vector2 Position { get; private set; }
    public Vector2 DeltaPosition { get; private set; }
    public TouchPhase Phase { get; private set; }

    /// <summary>
    /// The id of the reader that used this touch, or null while it is free.
    /// </summary>
    internal int? UserId { get; private set; }

    internal CTouch(int fingerId, Vector2 position)
    {
        FingerId = fingerId;
        StartPosition = Position = position;
        DeltaPosition = Vector2.zero;
        Phase = TouchPhase.Began;
    }

    internal void Set(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
    {
        Position = position;
        DeltaPosition = deltaPosition;
        Phase = phase;
    }

    /// <summary>
    /// Takes the touch for this reader until the finger is lifted.
    /// </summary>
    public void Use(IInput user)
    {
        UserId = user.GetInstanceID();
    }
}
