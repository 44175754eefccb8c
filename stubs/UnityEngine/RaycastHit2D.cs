// Stand-in for the Unity engine: UnityEngine.RaycastHit2D, what Physics2D.Raycast found (false when nothing).
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		private Collider2D m_Collider;

		internal RaycastHit2D(Collider2D collider)
		{
			m_Collider = collider;
		}

		/// <summary>The collider hit; null when nothing was hit.</summary>
		public Collider2D collider
		{
			get { return m_Collider; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.m_Collider != null;
		}
	}
}
