// Replacement for the spine-unity runtime (3.x): the asset a SkeletonRenderer is built from, holding its SkeletonData.
namespace Spine.Unity
{
	/// <summary>
	/// A ScriptableObject in spine-unity; here a plain engine object, so an instantiated prefab shares
	/// it with its source as Unity shares assets. A prefab builder adds the clips it plays:
	/// <c>asset.skeletonData.animations.Add(new Spine.Animation("Walk", 0.8f));</c>
	/// </summary>
	public class SkeletonDataAsset : UnityEngine.Object
	{
		public SkeletonData skeletonData = new SkeletonData();
	}
}
