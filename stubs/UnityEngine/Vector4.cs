// Stand-in for the Unity engine: UnityEngine.Vector4, a 4D vector value (only the x and y the game reads).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;

		public static Vector4 zero { get { return new Vector4(); } }
	}
}
