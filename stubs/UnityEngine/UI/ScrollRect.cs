// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect; keeps the normalized scroll position, fires onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		// (0, 1) is the top left, where Unity starts a list.
		[SerializeField]
		private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>0 is the left end, 1 the right end; a change fires onValueChanged with the normalized position.</summary>
		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set
			{
				if (m_NormalizedPosition.x == value)
				{
					return;
				}
				m_NormalizedPosition.x = value;
				m_OnValueChanged.Invoke(m_NormalizedPosition);
			}
		}
	}
}
