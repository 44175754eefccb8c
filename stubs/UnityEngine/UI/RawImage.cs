// Stand-in for the Unity engine: UnityEngine.UI.RawImage, a UI texture that keeps its UV rectangle.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		[SerializeField]
		private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Rect uvRect
		{
			get { return m_UVRect; }
			set { m_UVRect = value; }
		}
	}
}
