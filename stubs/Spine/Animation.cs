// Replacement for the Spine runtime (spine-csharp 3.x): an animation clip known by its name and duration (no timelines).
using System;

namespace Spine
{
	[Serializable]
	public class Animation
	{
		public string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}
	}
}
