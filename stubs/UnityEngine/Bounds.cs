// Stand-in for the Unity engine: UnityEngine.Bounds, an axis-aligned box given by centre and size.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }

		/// <summary>Setting it keeps max.</summary>
		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		/// <summary>Setting it keeps min.</summary>
		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		private void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		/// <summary>True when the two boxes overlap or touch on the x and y axes (used for 2D views).</summary>
		internal bool Intersects2D(Bounds other)
		{
			Vector3 aMin = min;
			Vector3 aMax = max;
			Vector3 bMin = other.min;
			Vector3 bMax = other.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y;
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
