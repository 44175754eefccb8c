// Replacement for the Spine runtime (spine-csharp 3.x): a skeleton's flip and tint (bones and slots are not modelled).
namespace Spine
{
	public class Skeleton
	{
		public bool flipX;
		public bool flipY;

		internal Skeleton()
		{
		}

		public float R { get; set; } = 1f;
		public float G { get; set; } = 1f;
		public float B { get; set; } = 1f;
		public float A { get; set; } = 1f;

		/// <summary>
		/// Puts bones and slots back to their setup pose. Neither is modelled here, and as in Spine the
		/// flip and the tint are not part of the pose, so nothing changes.
		/// </summary>
		public void SetToSetupPose()
		{
		}
	}
}
