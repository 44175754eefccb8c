// Stand-in for the Unity engine: UnityEngine.PropertyAttribute, the base of field attributes that editor drawers read.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute()
		{
		}
	}
}
