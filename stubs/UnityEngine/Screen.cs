// Stand-in for the Unity engine: UnityEngine.Screen, the screen size in pixels (set by the host or SetResolution).
namespace UnityEngine
{
	public sealed class Screen
	{
		internal const int DefaultWidth = 1920;
		internal const int DefaultHeight = 1080;

		internal static int s_Width = DefaultWidth;
		internal static int s_Height = DefaultHeight;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		/// <summary>The new size is in effect at once; fullscreen is not kept.</summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}
}
