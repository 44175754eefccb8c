using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A unit button of the drag challenge: shows how many of the unit are left, and a touch that
/// starts on it while some are left is followed as a drag (Begin, Drag each frame, End when
/// lifted), reported with the unit id and the screen position.
/// </summary>
public class UIDraggableUnit : MonoBehaviour, IInput
{
	public enum EDrag
	{
		Begin,
		Drag,
		End
	}

	public event Action<UIDraggableUnit.EDrag, int, Vector2> onDrag;

	[SerializeField, PAUnit] private int unitId = -1;
	[SerializeField] private Text countText = null;

	private int count;
	private bool isDragging;
	private Vector2 lastPosition;

	public int UnitId
	{
		get { return unitId; }
	}

	public int Count
	{
		get { return count; }
	}

	public void SetValue(int count)
	{
		this.count = count;
		countText.text = count.ToString();
	}

	private void OnDisable()
	{
		if (isDragging)
		{
			EndDrag(lastPosition);
		}
	}

	private void Update()
	{
		CTouch touch;
		if (!CInput.TryGetTouch(this, out touch, false))
		{
			// The finger is gone without an end phase being seen.
			if (isDragging)
			{
				EndDrag(lastPosition);
			}
			return;
		}

		touch.Use(this);
		lastPosition = touch.Position;

		if (!isDragging)
		{
			isDragging = true;
			Raise(EDrag.Begin, touch.Position);
		}
		else
		{
			Raise(EDrag.Drag, touch.Position);
		}

		if (touch.Phase == TouchPhase.Ended || touch.Phase == TouchPhase.Canceled)
		{
			EndDrag(touch.Position);
		}
	}

	/// <summary>
	/// Takes a touch that begins on the button while units are left.
	/// </summary>
	bool IInput.Usable(CTouch touch)
	{
		return count > 0 && touch.Phase == TouchPhase.Began && Contains(touch.Position);
	}

	/// <summary>
	/// On a screen-space canvas, world units are screen pixels.
	/// </summary>
	private bool Contains(Vector2 screenPosition)
	{
		RectTransform rt = GetComponent<RectTransform>();
		Rect r = rt.rect;
		Vector3 scale = rt.lossyScale;
		Vector3 center = rt.position;

		float xMin = center.x + r.xMin * scale.x;
		float yMin = center.y + r.yMin * scale.y;
		return screenPosition.x >= xMin && screenPosition.x <= xMin + r.width * scale.x
			&& screenPosition.y >= yMin && screenPosition.y <= yMin + r.height * scale.y;
	}

	private void EndDrag(Vector2 position)
	{
		isDragging = false;
		Raise(EDrag.End, position);
	}

	private void Raise(EDrag state, Vector2 position)
	{
		if (onDrag != null)
		{
			onDrag(state, unitId, position);
		}
	}
}
