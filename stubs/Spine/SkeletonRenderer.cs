// Replacement for the spine-unity runtime (3.x before 3.5): the component that owns a Skeleton built from a SkeletonDataAsset.
using System;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>
	/// Reset (run by Awake) builds a fresh Skeleton from skeletonDataAsset; without an asset the
	/// renderer stays invalid and keeps what it had. The mesh is not built in this stand-in.
	/// </summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		[NonSerialized] public Skeleton skeleton;

		[NonSerialized] internal bool valid;

		public virtual void Awake()
		{
			Reset();
		}

		public virtual void Reset()
		{
			valid = false;
			if (skeletonDataAsset == null || skeletonDataAsset.skeletonData == null)
			{
				return;
			}

			valid = true;
			skeleton = new Skeleton();
		}

		public virtual void LateUpdate()
		{
			// Spine builds the mesh from the skeleton's pose, flip and tint here; nothing is drawn in
			// this stand-in.
		}
	}
}
