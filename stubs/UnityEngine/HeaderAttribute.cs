// Stand-in for the Unity engine: UnityEngine.HeaderAttribute, an editor heading above a field.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		internal readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}
}
