// Stand-in for the Unity engine: UnityEngine.RectOffset, left/right/top/bottom margins.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public RectOffset()
		{
		}
	}
}
