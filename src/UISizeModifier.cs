using UnityEngine;

/// <summary>
/// Modifier that changes the size (sizeDelta) of a RectTransform between two sizes.
/// </summary>
public class UISizeModifier : UIModifier
{
	[Header("Size")]
	[SerializeField] private RectTransform sizeTarget = null;
	[SerializeField] private Vector2 fromSize = Vector2.zero;
	[SerializeField] private Vector2 toSize = Vector2.zero;

	protected override void Apply(float value)
	{
		base.Apply(value);

		RectTransform rt = sizeTarget != null ? sizeTarget : GetComponent<RectTransform>();
		rt.sizeDelta = Vector2.Lerp(fromSize, toSize, value);
	}
}
