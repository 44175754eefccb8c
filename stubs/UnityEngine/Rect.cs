// Stand-in for the Unity engine: UnityEngine.Rect, a 2D rectangle (x, y is the minimum corner).
namespace UnityEngine
{
	public struct Rect
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public Rect(Rect source)
		{
			m_XMin = source.m_XMin;
			m_YMin = source.m_YMin;
			m_Width = source.m_Width;
			m_Height = source.m_Height;
		}

		public float width { get { return m_Width; } set { m_Width = value; } }

		public float height { get { return m_Height; } set { m_Height = value; } }

		/// <summary>Setting it moves the left edge and keeps the right edge.</summary>
		public float xMin
		{
			get { return m_XMin; }
			set
			{
				float xMax = m_XMin + m_Width;
				m_XMin = value;
				m_Width = xMax - m_XMin;
			}
		}

		/// <summary>Setting it moves the bottom edge and keeps the top edge.</summary>
		public float yMin
		{
			get { return m_YMin; }
			set
			{
				float yMax = m_YMin + m_Height;
				m_YMin = value;
				m_Height = yMax - m_YMin;
			}
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_XMin, m_YMin, m_Width, m_Height);
		}
	}
}
