// Stand-in for the Unity engine: UnityEngine.Texture, an image size without pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField]
		private int m_Width;
		[SerializeField]
		private int m_Height;

		protected Texture()
		{
		}

		public int width { get { return m_Width; } set { m_Width = value; } }

		public int height { get { return m_Height; } set { m_Height = value; } }
	}
}
