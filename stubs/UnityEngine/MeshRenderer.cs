// Stand-in for the Unity engine: UnityEngine.MeshRenderer, draws (in view terms only) the mesh of its MeshFilter.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
		internal override Bounds localBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				return mesh != null ? mesh.localBounds : base.localBounds;
			}
		}
	}
}
