// Stand-in for the Unity engine: UnityEngine.Canvas, the root of a UI; keeps its scale factor.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private float m_ScaleFactor = 1f;

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value; }
		}
	}
}
