// Stand-in for the Unity engine: UnityEngine.HideFlags, editor visibility and saving flags (only recorded).
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		HideAndDontSave = 61,
	}
}
