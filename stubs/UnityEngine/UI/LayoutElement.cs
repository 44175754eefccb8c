// Stand-in for the Unity engine: UnityEngine.UI.LayoutElement, size preferences for a layout (-1 = not set).
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		[SerializeField]
		private float m_MinWidth = -1f;
		[SerializeField]
		private float m_PreferredWidth = -1f;

		public float minWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; }
		}

		public float preferredWidth
		{
			get { return m_PreferredWidth; }
			set { m_PreferredWidth = value; }
		}
	}
}
