// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent, an event with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		// Runtime listeners are not serialized, so a copied object starts without them, as in Unity.
		[NonSerialized]
		private List<UnityAction> m_Calls;

		public UnityEvent()
		{
		}

		public void AddListener(UnityAction call)
		{
			if (m_Calls == null)
			{
				m_Calls = new List<UnityAction>();
			}
			m_Calls.Add(call);
		}

		/// <summary>Removes every registration of that listener.</summary>
		public void RemoveListener(UnityAction call)
		{
			if (m_Calls != null)
			{
				m_Calls.RemoveAll(c => c == call);
			}
		}

		/// <summary>Calls the listeners registered when the call starts, in the order they were added.</summary>
		public void Invoke()
		{
			if (m_Calls == null)
			{
				return;
			}
			UnityAction[] calls = m_Calls.ToArray();
			for (int i = 0; i < calls.Length; i++)
			{
				calls[i]();
			}
		}
	}
}
