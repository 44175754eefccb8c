using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shares the frame's touches between readers (IInput). A reader first gets the touch it used
/// before; otherwise it gets a free touch it finds usable, which it keeps once it calls
/// CTouch.Use. Without touches, the left mouse button is read as finger -1.
/// </summary>
public static class CInput
{
    private const int MouseFingerId = -1;

    private static readonly List<CTouch> touches = new List<CTouch>();
    private static int frame = -1;

    /// <param name="includeUsed">Also hand over touches another reader has used.</param>
    public static bool TryGetTouch(IInput input, out CTouch touch, bool includeUsed)
    {
        Refresh();

        int id = input.GetInstanceID();
        for (int i = 0; i < touches.Count; i++)
        {
            if (touches[i].UserId == id)
            {
                touch = touches[i];
                return true;
            }
        }

        for (int i = 0; i < touches.Count; i++)
        {
            CTouch t = touches[i];
            if ((t.UserId == null || includeUsed) && input.Usable(t))
            {
                touch = t;
                return true;
            }
        }

        touch = null;
        return false;
    }

    /// <summary>
    /// Reads the engine's touches once a frame. A touch keeps its start and its reader from frame to
    /// frame; a lifted one is dropped on the next frame.
    /// </summary>
    private static void Refresh()
    {
        if (frame == Time.frameCount)
        {
            return;
        }
        frame = Time.frameCount;

        touches.RemoveAll(t => t.Phase == TouchPhase.Ended || t.Phase == TouchPhase.Canceled);

        if (Input.touchCount > 0)
        {
            List<CTouch> seen = new List<CTouch>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                CTouch touch = Find(t.fingerId);
                if (touch == null || t.phase == TouchPhase.Began)
                {
                    touches.Remove(touch);
                    touch = new CTouch(t.fingerId, t.phase == TouchPhase.Began ? t.position : t.position - t.deltaPosition);
                    touches.Add(touch);
                }
                touch.Set(t.position, t.deltaPosition, t.phase);
                seen.Add(touch);
            }
            touches.RemoveAll(t => !seen.Contains(t));
            return;
        }

        Vector2 position = Input.mousePosition;
        CTouch mouse = Find(MouseFingerId);
        if (Input.GetMouseButtonDown(0))
        {
            touches.Clear();
            mouse = new CTouch(MouseFingerId, position);
            touches.Add(mouse);
        }
        else if (mouse != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
        {
            Vector2 delta = position - mouse.Position;
            TouchPhase phase = Input.GetMouseButtonUp(0) ? TouchPhase.Ended : (delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved);
            mouse.Set(position, delta, phase);
        }
        else
        {
            touches.Clear();
        }
    }

    private static CTouch Find(int fingerId)
    {
        for (int i = 0; i < touches.Count; i++)
        {
            if (touches[i].FingerId == fingerId)
            {
                return touches[i];
            }
        }
        return null;
    }
}
