/*
 * A clickable map element that raises onClick with itself only while interactable is true, and
 * offers an overridable press hook.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class InteractiveMapElement : MapElement
{
    public event System.Action<InteractiveMapElement> onClick;

	public bool interactable = true;

    public virtual void OnClick()
    {
        if (interactable && onClick != null)
        {
            onClick(this);
        }
    }

	/// <summary>
	/// Does nothing by default, and subclasses override it to react to press state.
	/// </summary>
	public virtual void OnPressed(bool isPressed)
	{ }
}
