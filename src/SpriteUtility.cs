using UnityEngine;

public static class SpriteUtility
{
	/// <summary>
	/// size is pixels per unit, so width * num is the width in units. The out scale and offset
	/// describe how to stretch and recentre UVs on the longer axis so the texture fills a square.
	/// </summary>
	public static Sprite CreateSquare(Texture2D texture, float size, out Vector4 offset, out Vector2 scale)
	{
		float num = 1f / size;
		float num2 = (float)((Texture)texture).width * num;
		float num3 = (float)((Texture)texture).height * num;
		float num4 = 0f;
		scale = Vector2.one;
		offset = Vector4.zero;
		if (Mathf.Approximately(num2, num3))
		{
			num4 = Mathf.Max(num2, num3);
		}
		else if (num2 < num3)
		{
			num4 = num3 * (num2 / num3);
			float num5 = num3 / num2;
			scale.y = num5;
			// With scale 2 the offset is -0.5, which centres the doubled range on the texture.
			offset.y = (0f - (num5 - 1f)) * 0.5f;
		}
		else
		{
			num4 = num2 * (num3 / num2);
			float num6 = num2 / num3;
			scale.x = num6;
			offset.x = (0f - (num6 - 1f)) * 0.5f;
		}
		Rect rect = new Rect(0f, 0f, ((Texture)texture).width, ((Texture)texture).height);
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		return Sprite.Create(texture, rect, pivot, num4, 0u, SpriteMeshType.FullRect);
	}
}
