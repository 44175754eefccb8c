// Stand-in for the Unity engine: UnityEngine.Collider2D, the base of 2D shapes that raycasts hit and triggers overlap (see EngineHost.Physics.cs).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField]
		private bool m_IsTrigger;
		[SerializeField]
		private Vector2 m_Offset;

		/// <summary>A trigger raises OnTriggerEnter2D when it starts to overlap another collider.</summary>
		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		/// <summary>The shape's centre relative to the object, in its local units.</summary>
		public Vector2 offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		/// <summary>The shape as a world circle; false for a collider without a shape of its own.</summary>
		internal virtual bool TryGetWorldCircle(out Vector2 center, out float radius)
		{
			center = Vector2.zero;
			radius = 0f;
			return false;
		}

		/// <summary>The Rigidbody2D on this object or the nearest parent that has one; null when none.</summary>
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}
}
