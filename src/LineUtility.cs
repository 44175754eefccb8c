using UnityEngine;

public static class LineUtility
{
	/// <summary>
	/// Each line is stored as a·x + b·y = c, with (a, b) normal to its direction. The 2x2 system is
	/// then solved by Cramer's rule.
	/// </summary>
	public static bool TryGetIntersection(Vector2 p0, Vector2 d0, Vector2 p1, Vector2 d1, out Vector2 point, bool isDebugEnabled = false)
	{
		point = default(Vector2);
		float num = d0.y;
		float num2 = 0f - d0.x;
		float num3 = num * p0.x + num2 * p0.y;
		float num4 = d1.y;
		float num5 = 0f - d1.x;
		float num6 = num4 * p1.x + num5 * p1.y;
		float num7 = num * num5 - num4 * num2;
		if (isDebugEnabled)
		{
			Debug.DrawLine(p0, p0 + d0, Color.red);
			Debug.DrawLine(p1, p1 + d1, Color.blue);
		}
		// A zero determinant means the directions are parallel or zero-length, so there is no
		// single crossing point.
		if (num7 == 0f)
		{
			return false;
		}
		point.x = (num5 * num3 - num2 * num6) / num7;
		point.y = (num * num6 - num4 * num3) / num7;
		if (isDebugEnabled)
		{
			CDebug.DrawRectangle(point, new Vector2(0.1f, 0.1f), Color.green);
		}
		return true;
	}
}
