// Replacement for the Spine runtime (spine-csharp 3.x): skeleton data reduced to its list of animations.
using System;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// A prefab builder fills <see cref="animations"/>, e.g.
	/// <c>data.animations.Add(new Spine.Animation("Walk", 0.8f));</c>
	/// </summary>
	[Serializable]
	public class SkeletonData
	{
		public List<Animation> animations = new List<Animation>();

		/// <summary>
		/// The first animation with that name, or null when there is none.
		/// </summary>
		public Animation FindAnimation(string animationName)
		{
			for (int i = 0; i < animations.Count; i++)
			{
				if (animations[i].name == animationName)
				{
					return animations[i];
				}
			}
			return null;
		}
	}
}
