// Stand-in for the Unity engine: the host's side of legacy animations (what an imported model's Animation component would hold).
namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Gives the Animation a clip of that name, so Play(clipName) plays it and returns true.</summary>
		public static void AddAnimationClip(Animation animation, string clipName)
		{
			animation.AddClip(clipName);
		}
	}
}
