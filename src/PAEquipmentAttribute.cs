using UnityEngine;

/// <summary>
/// Stores the equipment type whose ids a field holds, for a property drawer to pick from.
/// </summary>
public class PAEquipmentAttribute : PropertyAttribute
{
	public EEquipmentType type;

	public bool flag;

	public PAEquipmentAttribute(EEquipmentType type, bool flag)
	{
		this.type = type;
		this.flag = flag;
	}
}
