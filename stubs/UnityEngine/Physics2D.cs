// Stand-in for the Unity engine: UnityEngine.Physics2D, raycasts against the enabled Collider2D shapes of active objects.
using System;

namespace UnityEngine
{
	public class Physics2D
	{
		// Unity's "Ignore Raycast" layer is left out of default raycasts.
		private const int IgnoreRaycastLayer = 2;

		/// <summary>
		/// The nearest collider met by the segment from origin along direction for distance, triggers
		/// included; a collider that contains origin is met at distance 0. A zero direction tests only
		/// the point origin.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			float length = direction.magnitude;
			Vector2 unit = length > 1E-05f ? direction * (1f / length) : Vector2.zero;
			bool pointOnly = length <= 1E-05f;

			Collider2D best = null;
			float bestDistance = float.PositiveInfinity;
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider2D collider = colliders[i];
				if (!collider.isActiveAndEnabled || collider.gameObject.layer == IgnoreRaycastLayer)
				{
					continue;
				}
				Vector2 center;
				float radius;
				if (!collider.TryGetWorldCircle(out center, out radius))
				{
					continue;
				}
				float hitDistance;
				if (!HitCircle(origin, unit, pointOnly ? 0f : distance, center, radius, out hitDistance))
				{
					continue;
				}
				if (hitDistance < bestDistance)
				{
					best = collider;
					bestDistance = hitDistance;
				}
			}
			return new RaycastHit2D(best);
		}

		/// <summary>Where along the segment (origin + unit * t, 0 &lt;= t &lt;= maxDistance) it first meets the circle.</summary>
		private static bool HitCircle(Vector2 origin, Vector2 unit, float maxDistance, Vector2 center, float radius, out float hitDistance)
		{
			Vector2 toOrigin = origin - center;
			float c = toOrigin.x * toOrigin.x + toOrigin.y * toOrigin.y - radius * radius;
			if (c <= 0f)
			{
				hitDistance = 0f;
				return true;
			}
			hitDistance = 0f;
			float b = toOrigin.x * unit.x + toOrigin.y * unit.y;
			if (b >= 0f)
			{
				// Outside and not heading towards the circle (or not moving).
				return false;
			}
			float discriminant = b * b - c;
			if (discriminant < 0f)
			{
				return false;
			}
			float t = -b - (float)Math.Sqrt(discriminant);
			if (t > maxDistance)
			{
				return false;
			}
			hitDistance = t;
			return true;
		}
	}
}
