// Stand-in for the Unity engine: UnityEngine.Gizmos, editor drawing; nothing is drawn.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		private static Color s_Color = Color.white;

		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
