// Stand-in for the Unity engine: UnityEngine.Ray, an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		/// <summary>The direction is normalized, as in Unity.</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			float length = direction.magnitude;
			m_Direction = length > 1E-05f ? direction * (1f / length) : Vector3.zero;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }

		public Vector3 direction
		{
			get { return m_Direction; }
			set
			{
				float length = value.magnitude;
				m_Direction = length > 1E-05f ? value * (1f / length) : Vector3.zero;
			}
		}
	}
}
