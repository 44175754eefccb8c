// Stand-in for the Unity engine: the physics step of EngineHost (pending MovePosition, then OnTriggerEnter2D for new trigger overlaps).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// The trigger pairs that overlapped at the last step (two instance ids, smaller first).
		private static HashSet<long> s_TriggerPairs = new HashSet<long>();

		/// <summary>
		/// Moves the bodies to their MovePosition targets, then finds the pairs of enabled colliders of active
		/// objects that overlap, where at least one is a trigger and at least one has a Rigidbody2D (not the
		/// same one). A pair that did not overlap at the previous step raises OnTriggerEnter2D(other) on the
		/// MonoBehaviours of both objects (disabled ones too, as in Unity).
		/// </summary>
		static partial void PhysicsStep()
		{
			Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
			for (int i = 0; i < bodies.Length; i++)
			{
				bodies[i].ApplyMove();
			}

			List<Collider2D> colliders = new List<Collider2D>();
			List<Vector2> centers = new List<Vector2>();
			List<float> radii = new List<float>();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				Vector2 center;
				float radius;
				if (collider.isActiveAndEnabled && collider.TryGetWorldCircle(out center, out radius))
				{
					colliders.Add(collider);
					centers.Add(center);
					radii.Add(radius);
				}
			}

			HashSet<long> current = new HashSet<long>();
			List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
					{
						continue;
					}
					Rigidbody2D bodyA = a.attachedRigidbody;
					Rigidbody2D bodyB = b.attachedRigidbody;
					if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB))
					{
						continue;
					}
					Vector2 between = centers[i] - centers[j];
					float reach = radii[i] + radii[j];
					if (between.x * between.x + between.y * between.y > reach * reach)
					{
						continue;
					}
					long key = PairKey(a, b);
					current.Add(key);
					if (!s_TriggerPairs.Contains(key))
					{
						entered.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
					}
				}
			}
			s_TriggerPairs = current;

			foreach (KeyValuePair<Collider2D, Collider2D> pair in entered)
			{
				if (pair.Key != null && pair.Value != null)
				{
					pair.Key.gameObject.SendMessageInternal("OnTriggerEnter2D", false, pair.Value);
				}
				if (pair.Key != null && pair.Value != null)
				{
					pair.Value.gameObject.SendMessageInternal("OnTriggerEnter2D", false, pair.Key);
				}
			}
		}

		private static long PairKey(Collider2D a, Collider2D b)
		{
			int idA = a.GetInstanceID();
			int idB = b.GetInstanceID();
			int low = idA < idB ? idA : idB;
			int high = idA < idB ? idB : idA;
			return ((long)low << 32) | (uint)high;
		}
	}
}
