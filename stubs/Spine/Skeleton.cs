// Replacement for the Spine runtime (spine-csharp 3.x): a skeleton's flip and tint (bones and slots are not modelled).
namespace Spine
{
	public class Skeleton
	{
		public bool flipX;
		public bool flipY;

		private float r = 1f;
		private float g = 1f;
		private float b = 1f;
		private float a = 1f;

		internal Skeleton()
		{
		}

		public float R { get { return r; } set { r = value; } }
		public float G { get { return g; } set { g = value; } }
		public float B { get { return b; } set { b = value; } }
		public float A { get { return a; } set { a = value; } }

		/// <summary>
		/// Puts bones and slots back to their setup pose. Neither is modelled here, and as in Spine the
		/// flip and the tint are not part of the pose, so nothing changes.
		/// </summary>
		public void SetToSetupPose()
		{
		}
	}
}
