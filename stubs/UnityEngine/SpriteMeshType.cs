// Stand-in for the Unity engine: UnityEngine.SpriteMeshType, the mesh a sprite is drawn with.
namespace UnityEngine
{
	public enum SpriteMeshType
	{
		FullRect = 0
	}
}
