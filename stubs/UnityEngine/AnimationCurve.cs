// Stand-in for the Unity engine: UnityEngine.AnimationCurve, evaluated linearly between its keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>Linear between the keys; before the first or after the last key it holds that key's value; 0 without keys.</summary>
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe to = m_Keys[i];
				if (time <= to.time)
				{
					Keyframe from = m_Keys[i - 1];
					float span = to.time - from.time;
					float t = span > 0f ? (time - from.time) / span : 1f;
					return from.value + (to.value - from.value) * t;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
