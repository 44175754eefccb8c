using UnityEngine;

/// <summary>
/// Marks a field holding unit ids, for a property drawer to pick from the units.
/// </summary>
public class PAUnitAttribute : PropertyAttribute
{
}
