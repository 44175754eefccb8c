// Stand-in for the Unity engine: UnityEngine.Keyframe, one key (time, value) of an AnimationCurve.
namespace UnityEngine
{
	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }

		public float value { get { return m_Value; } set { m_Value = value; } }
	}
}
