using UnityEngine;

/// <summary>
/// Marks a field holding a consumable id, for a property drawer to pick from the consumables.
/// </summary>
public class PAConsumableAttribute : PropertyAttribute
{
}
