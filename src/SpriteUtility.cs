using UnityEngine;

public static class SpriteUtility
{
	/// <summary>
	/// size is pixels per unit, so texture.width * unitsPerPixel is the width in units. The out scale
	/// and offset describe how to stretch and recentre UVs on the longer axis so the texture fills a
	/// square.
	/// </summary>
	public static Sprite CreateSquare(Texture2D texture, float size, out Vector4 offset, out Vector2 scale)
	{
		float unitsPerPixel = 1f / size;
		float width = texture.width * unitsPerPixel;
		float height = texture.height * unitsPerPixel;
		float pixelsPerUnit = 0f;
		scale = Vector2.one;
		offset = Vector4.zero;
		if (Mathf.Approximately(width, height))
		{
			pixelsPerUnit = Mathf.Max(width, height);
		}
		else if (width < height)
		{
			pixelsPerUnit = height * (width / height);
			float stretch = height / width;
			scale.y = stretch;
			// With scale 2 the offset is -0.5, which centres the doubled range on the texture.
			offset.y = -(stretch - 1f) * 0.5f;
		}
		else
		{
			pixelsPerUnit = width * (height / width);
			float stretch = width / height;
			scale.x = stretch;
			offset.x = -(stretch - 1f) * 0.5f;
		}
		Rect rect = new Rect(0f, 0f, texture.width, texture.height);
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		return Sprite.Create(texture, rect, pivot, pixelsPerUnit, 0u, SpriteMeshType.FullRect);
	}
}
