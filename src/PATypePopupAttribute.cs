using UnityEngine;

/// <summary>
/// Stores the base type whose subclasses a string field may name.
/// </summary>
public class PATypePopupAttribute : PropertyAttribute
{
	public System.Type baseType;

	public PATypePopupAttribute(System.Type baseType)
	{
		this.baseType = baseType;
	}
}
