using UnityEngine;

/// <summary>
/// Marks a field holding an asset id, for a property drawer to pick from the assets.
/// </summary>
public class PAAssetAttribute : PropertyAttribute
{
}
