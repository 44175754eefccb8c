// Stand-in for the Unity engine: UnityEngine.Renderer; draws nothing, but knows whether the main camera would see it.
namespace UnityEngine
{
	public class Renderer : Component
	{
		/// <summary>True while its object is active and its box overlaps the main camera's orthographic view.</summary>
		public bool isVisible
		{
			get
			{
				if (!gameObject.activeInHierarchy)
				{
					return false;
				}
				Camera camera = Camera.main;
				if (camera == null)
				{
					return false;
				}
				return camera.viewBounds.Intersects2D(worldBounds);
			}
		}

		/// <summary>What is drawn, in the object's own space; a point at the origin when there is nothing to measure.</summary>
		internal virtual Bounds localBounds
		{
			get { return new Bounds(Vector3.zero, Vector3.zero); }
		}

		/// <summary>localBounds scaled by the object's scale and placed at its world position (rotation left out).</summary>
		internal Bounds worldBounds
		{
			get
			{
				Bounds local = localBounds;
				Vector3 scale = transform.lossyScale;
				Vector3 center = local.center;
				Vector3 size = local.size;
				return new Bounds(
					transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z),
					new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
			}
		}
	}
}
