using UnityEngine;

/// <summary>
/// Marks a string field holding a localization key.
/// </summary>
public class PALocalizationAttribute : PropertyAttribute
{
}
