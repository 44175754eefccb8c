using UnityEngine;

public class PositionCorner : MonoBehaviour
{
	[Header("Camera")]
	[SerializeField]
	private Camera targetCamera;

	[SerializeField]
	[Header("Options")]
	private TextAnchor anchor = TextAnchor.LowerLeft;

	[SerializeField]
	private Vector2 offset = Vector2.zero;

	/// <summary>
	/// Runs once at start, so a later screen or camera change does not move the object.
	/// </summary>
	private void Start()
	{
		Refresh();
	}

	private void Refresh()
	{
		// Falls back to the main camera. With neither a set camera nor a main camera, the next
		// line throws.
		if ((Object)targetCamera == (Object)null)
		{
			targetCamera = Camera.main;
		}
		Vector3 zero = Vector3.zero;
		// Screen pixel (0,0) is bottom-left and (width, height) is top-right, so position and
		// position2 are the lower-left and upper-right world corners.
		Vector3 position = targetCamera.ScreenToWorldPoint(zero);
		Vector3 position2 = targetCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		Vector2 vector = position;
		Vector2 vector2 = position2;
		// vector3 is the midpoint between the two corners, used for the center anchors.
		Vector2 vector3 = new Vector2(vector.x + (vector2.x - vector.x) * 0.5f, vector.y + (vector2.y - vector.y) * 0.5f);
		// Only x and y follow the anchor; z stays at the object's own depth.
		Vector3 position3 = base.transform.position;
		switch (anchor)
		{
		case TextAnchor.LowerCenter:
			base.transform.position = new Vector3(vector3.x + offset.x, position.y + offset.y, position3.z);
			break;
		case TextAnchor.LowerLeft:
			base.transform.position = new Vector3(position.x + offset.x, position.y + offset.y, position3.z);
			break;
		case TextAnchor.LowerRight:
			base.transform.position = new Vector3(position2.x + offset.x, position.y + offset.y, position3.z);
			break;
		case TextAnchor.MiddleCenter:
			base.transform.position = new Vector3(vector3.x + offset.x, vector3.y + offset.y, position3.z);
			break;
		case TextAnchor.MiddleLeft:
			base.transform.position = new Vector3(position.x + offset.x, vector3.y + offset.y, position3.z);
			break;
		case TextAnchor.MiddleRight:
			base.transform.position = new Vector3(position2.x + offset.x, vector3.y + offset.y, position3.z);
			break;
		case TextAnchor.UpperCenter:
			base.transform.position = new Vector3(vector3.x + offset.x, position2.y + offset.y, position3.z);
			break;
		case TextAnchor.UpperLeft:
			base.transform.position = new Vector3(position.x + offset.x, position2.y + offset.y, position3.z);
			break;
		case TextAnchor.UpperRight:
			base.transform.position = new Vector3(position2.x + offset.x, position2.y + offset.y, position3.z);
			break;
		}
	}
}
