// Stand-in for the Unity engine: UnityEngine.Transform, position/rotation/scale in a parent-child hierarchy (world values apply the parents' TRS).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		private Vector3 m_LocalPosition = Vector3.zero;
		private Quaternion m_LocalRotation = Quaternion.identity;
		private Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		// ==== Hierarchy

		/// <summary>Setting it is SetParent(value) with the world position kept.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// Moves this transform to the end of the new parent's children (null: a scene root). With worldPositionStays
		/// the world position, rotation and scale are kept, otherwise the local values. Objects that become active
		/// or inactive by the move get their messages.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
			{
				return;
			}
			for (Transform t = parent; t != null; t = t.m_Parent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make transform '" + name + "' a child of itself or of its children.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			EngineHost.ChangeHierarchy(this, () =>
			{
				LinkParent(parent);
				if (worldPositionStays)
				{
					position = worldPosition;
					rotation = worldRotation;
					Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
					m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				}
			});
		}

		// The bare relink: out of the old sibling list, onto the end of the new one.
		internal void LinkParent(Transform parent)
		{
			SiblingList().Remove(this);
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(this);
			}
			else if (!gameObject.m_IsAssetRoot)
			{
				EngineHost.s_Roots.Add(this);
			}
		}

		private List<Transform> SiblingList()
		{
			return m_Parent != null ? m_Parent.m_Children : EngineHost.s_Roots;
		}

		public int GetSiblingIndex()
		{
			return System.Math.Max(0, SiblingList().IndexOf(this));
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = SiblingList();
			if (!siblings.Remove(this))
			{
				return;
			}
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}

		/// <summary>Puts another transform in this one's place (parent, sibling position and children).</summary>
		internal void ReplaceWith(Transform other)
		{
			List<Transform> siblings = SiblingList();
			int index = siblings.IndexOf(this);
			if (index >= 0)
			{
				siblings[index] = other;
			}
			other.m_Parent = m_Parent;
			other.m_Children.AddRange(m_Children);
			foreach (Transform child in m_Children)
			{
				child.m_Parent = other;
			}
			m_Children.Clear();
			m_Parent = null;
		}

		internal virtual void CopyLocalTo(Transform other)
		{
			other.m_LocalPosition = m_LocalPosition;
			other.m_LocalRotation = m_LocalRotation;
			other.m_LocalScale = m_LocalScale;
		}

		// ==== Local values

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// <summary>Turns angle degrees about axis in local space.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		// ==== World values

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.LocalToWorld(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.WorldToLocal(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		/// <summary>The product of the scales up the hierarchy (rotation skew left out, as Unity approximates).</summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 scale = m_LocalScale;
				for (Transform t = m_Parent; t != null; t = t.m_Parent)
				{
					scale = new Vector3(scale.x * t.m_LocalScale.x, scale.y * t.m_LocalScale.y, scale.z * t.m_LocalScale.z);
				}
				return scale;
			}
		}

		// A point of this transform's local space in world space: scale, rotate, translate, then the parents'.
		private Vector3 LocalToWorld(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * m_LocalScale.x, point.y * m_LocalScale.y, point.z * m_LocalScale.z);
			Vector3 result = m_LocalRotation * scaled + m_LocalPosition;
			return m_Parent != null ? m_Parent.LocalToWorld(result) : result;
		}

		private Vector3 WorldToLocal(Vector3 point)
		{
			Vector3 inParent = m_Parent != null ? m_Parent.WorldToLocal(point) : point;
			Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Divide(unrotated.x, m_LocalScale.x), Divide(unrotated.y, m_LocalScale.y), Divide(unrotated.z, m_LocalScale.z));
		}

		private static float Divide(float value, float by)
		{
			return by != 0f ? value / by : 0f;
		}
	}
}
