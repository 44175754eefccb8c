using UnityEngine;

/// <summary>
/// Modifier that fades a CanvasGroup between two alpha values.
/// </summary>
public class UICanvasGroupModifier : UIModifier
{
	[Header("Canvas group")]
	[SerializeField] private CanvasGroup group = null;
	[SerializeField] private float fromAlpha = 0f;
	[SerializeField] private float toAlpha = 1f;

	protected override void Apply(float value)
	{
		base.Apply(value);

		CanvasGroup cg = group != null ? group : GetComponent<CanvasGroup>();
		cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, value);
	}
}
