// Stand-in for the Unity engine: UnityEngine.TextAsset, the text of a file under Resources (or one the host registers).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string m_Text;

		/// <summary>Read from a Resources file (as opposed to registered by the host).</summary>
		internal bool m_FromFile;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}

		public override string ToString()
		{
			return m_Text;
		}
	}
}
