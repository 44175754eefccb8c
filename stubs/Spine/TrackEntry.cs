// Replacement for the Spine runtime (spine-csharp 3.x): the animation playing on one track of an AnimationState.
namespace Spine
{
	public class TrackEntry
	{
		public Animation animation;

		internal bool loop;
		internal float time;
		// Time at the end of the previous update; -1 until the entry has been updated once.
		internal float lastTime = -1f;
		internal float endTime;

		internal TrackEntry(Animation animation, bool loop)
		{
			this.animation = animation;
			this.loop = loop;
			endTime = animation.duration;
		}
	}
}
