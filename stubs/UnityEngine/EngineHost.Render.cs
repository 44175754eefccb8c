// Stand-in for the Unity engine: the rendering step of EngineHost (nothing is drawn; UI layouts and vertices are rebuilt, cameras still run their image effects).
namespace UnityEngine
{
	public static partial class EngineHost
	{
		// The image a camera hands to its effects: the screen's size, no pixels.
		private static RenderTexture s_CameraImage;

		/// <summary>
		/// Enabled grid layouts place their children and dirty graphics rebuild their vertices, as Unity's canvas update does; then, for
		/// each enabled camera of an active object: OnRenderImage(source, destination) on its enabled MonoBehaviours that have it (destination null = the screen).
		/// </summary>
		static partial void RenderFrame()
		{
			foreach (UI.GridLayoutGroup grid in Object.FindObjectsOfType<UI.GridLayoutGroup>())
			{
				if (grid.enabled)
				{
					grid.Layout();
				}
			}
			foreach (UI.Graphic graphic in Object.FindObjectsOfType<UI.Graphic>())
			{
				graphic.Rebuild();
			}
			Camera[] cameras = Object.FindObjectsOfType<Camera>();
			for (int i = 0; i < cameras.Length; i++)
			{
				Camera camera = cameras[i];
				if (camera == null || !camera.isActiveAndEnabled)
				{
					continue;
				}
				if ((object)s_CameraImage == null || s_CameraImage.width != Screen.width || s_CameraImage.height != Screen.height)
				{
					s_CameraImage = new RenderTexture(Screen.width, Screen.height);
				}
				camera.gameObject.SendMessageInternal("OnRenderImage", true, s_CameraImage, null);
			}
		}
	}
}
