// Stand-in for the Unity engine: UnityEngine.CircleCollider2D, a circle around the object's position plus offset.
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		[SerializeField]
		private float m_Radius = 0.5f;

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		/// <summary>Centre = the offset point in world space; the radius grows with the larger of the object's x, y scales.</summary>
		internal override bool TryGetWorldCircle(out Vector2 center, out float radius)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector2 local = offset;
			Vector3 world = t.position + t.rotation * new Vector3(local.x * scale.x, local.y * scale.y, 0f);
			center = new Vector2(world.x, world.y);
			radius = m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			return true;
		}
	}
}
