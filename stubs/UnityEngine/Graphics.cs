// Stand-in for the Unity engine: UnityEngine.Graphics; nothing is drawn, so Blit copies no pixels.
namespace UnityEngine
{
	public sealed class Graphics
	{
		/// <summary>Accepted and ignored: the stand-in holds no pixels to copy.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
