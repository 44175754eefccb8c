// Stand-in for the Unity engine: UnityEngine.RenderTexture, a render target that holds no pixels.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		internal RenderTexture(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
