using UnityEngine;

/// <summary>
/// Debug drawing helpers on top of Debug.DrawLine.
/// </summary>
public static class CDebug
{
	/// <summary>
	/// Draws the outline of an axis-aligned rectangle around center.
	/// </summary>
	public static void DrawRectangle(Vector2 center, Vector2 size, Color color)
	{
		Vector2 half = size * 0.5f;
		Vector3 bottomLeft = new Vector3(center.x - half.x, center.y - half.y, 0f);
		Vector3 bottomRight = new Vector3(center.x + half.x, center.y - half.y, 0f);
		Vector3 topRight = new Vector3(center.x + half.x, center.y + half.y, 0f);
		Vector3 topLeft = new Vector3(center.x - half.x, center.y + half.y, 0f);

		Debug.DrawLine(bottomLeft, bottomRight, color);
		Debug.DrawLine(bottomRight, topRight, color);
		Debug.DrawLine(topRight, topLeft, color);
		Debug.DrawLine(topLeft, bottomLeft, color);
	}
}
