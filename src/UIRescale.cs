using System;
using UnityEngine;

public class UIRescale : MonoBehaviour
{
	[Serializable]
	protected class Element
	{
		public RectTransform transform;

		public Vector3 from = Vector3.one;

		public Vector3 to = Vector3.one;

		public virtual void Rescale(float normalizedValue)
		{
			transform.localScale = Vector3.Lerp(from, to, normalizedValue);
		}
	}

	[Header("Options")]
	[SerializeField]
	private EAspectRatio fromAspectRatio;

	[SerializeField]
	private EAspectRatio toAspectRatio = EAspectRatio.Aspect16by9;

	[Header("Elements")]
	[SerializeField]
	private Element[] elements = new Element[0];

	private void Awake()
	{
		Rescale();
	}

	private void Rescale()
	{
		float aspectRatio = AspectRatioUtility.GetAspectRatio(fromAspectRatio);
		float aspectRatio2 = AspectRatioUtility.GetAspectRatio(toAspectRatio);
		float num = 0f;
		// Without a main camera, or with equal presets, the factor stays 0 and elements use their
		// from scale.
		if (fromAspectRatio != toAspectRatio && (UnityEngine.Object)Camera.main != (UnityEngine.Object)null)
		{
			num = (Camera.main.aspect - aspectRatio) / (aspectRatio2 - aspectRatio);
		}
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].Rescale(num);
		}
	}
}
