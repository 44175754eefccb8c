// Stand-in for the Unity engine: UnityEngine.UI.Text, a UI label that keeps its string.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
