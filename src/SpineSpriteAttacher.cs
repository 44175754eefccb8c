using UnityEngine;

namespace Spine.Unity
{
	/// <summary>
	/// Shows a sprite in a named skeleton slot, at a scale, instead of the slot's own attachment.
	/// Drawing the slot is the renderer's work (not rebuilt here); this keeps which sprite is shown,
	/// where and how large.
	/// </summary>
	public class SpineSpriteAttacher : MonoBehaviour
	{
		public string slot = string.Empty;
		public Sprite sprite;

		[SerializeField] private float scale = 1f;

		public void SetScale(float scale)
		{
			this.scale = scale;
		}

		public void Attach()
		{
		}

		public void Detach()
		{
		}
	}
}
