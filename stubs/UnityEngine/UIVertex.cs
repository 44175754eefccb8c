// Stand-in for the Unity engine: UnityEngine.UIVertex, one vertex of a UI graphic's mesh (Unity 5.1 layout).
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector2 uv0;
		public Vector2 uv1;
	}
}
