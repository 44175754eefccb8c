// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent<T0>, an event with one argument and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent<T0>
	{
		// Runtime listeners are not serialized, so a copied object starts without them, as in Unity.
		[NonSerialized]
		private List<UnityAction<T0>> m_Calls;

		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0> call)
		{
			if (m_Calls == null)
			{
				m_Calls = new List<UnityAction<T0>>();
			}
			m_Calls.Add(call);
		}

		/// <summary>Calls the listeners registered when the call starts, in the order they were added.</summary>
		public void Invoke(T0 arg0)
		{
			if (m_Calls == null)
			{
				return;
			}
			UnityAction<T0>[] calls = m_Calls.ToArray();
			for (int i = 0; i < calls.Length; i++)
			{
				calls[i](arg0);
			}
		}
	}
}
