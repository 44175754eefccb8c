// Stand-in for the Unity engine: UnityEngine.Coroutine, a running coroutine; the engine resumes it after Update until it ends or is stopped.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_MethodName;
		private readonly IEnumerator m_Routine;
		private readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		/// <summary>Ended or stopped.</summary>
		internal bool m_Finished;
		/// <summary>The frame of the last step: it resumes in a later frame.</summary>
		internal int m_StepFrame;
		/// <summary>WaitForSeconds: the scaled time to resume at; negative when not waiting for time.</summary>
		internal double m_ResumeTime = -1.0;
		/// <summary>Another coroutine this one waits for; it resumes the moment that one ends.</summary>
		internal Coroutine m_WaitingFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		internal bool IsDue
		{
			get { return !m_Finished && m_WaitingFor == null && m_StepFrame < Time.frameCount && (m_ResumeTime < 0.0 || Time.s_Time + 1E-06 >= m_ResumeTime); }
		}

		/// <summary>Runs the routine to its next yield and reads what it waits for.</summary>
		internal void Advance()
		{
			if (m_Finished)
			{
				return;
			}
			m_WaitingFor = null;
			m_ResumeTime = -1.0;
			m_StepFrame = Time.frameCount;
			object current;
			try
			{
				if (!m_Routine.MoveNext())
				{
					Finish();
					return;
				}
				current = m_Routine.Current;
			}
			catch (Exception e)
			{
				EngineHost.LogException(e);
				Finish();
				return;
			}
			if (m_Finished)
			{
				return;
			}
			if (current is WaitForSeconds)
			{
				m_ResumeTime = Time.s_Time + ((WaitForSeconds)current).m_Seconds;
			}
			else if (current is Coroutine)
			{
				WaitFor((Coroutine)current);
			}
			else if (current is IEnumerator)
			{
				// A routine yielded directly runs as a nested coroutine of the same behaviour.
				WaitFor(m_Owner.StartChild((IEnumerator)current, null));
			}
			// null and anything else: the next frame.
		}

		private void WaitFor(Coroutine other)
		{
			if (!other.m_Finished)
			{
				m_WaitingFor = other;
				other.m_Waiters.Add(this);
			}
		}

		private void Finish()
		{
			Stop();
			foreach (Coroutine waiter in m_Waiters.ToArray())
			{
				if (waiter.m_WaitingFor == this)
				{
					waiter.Advance();
				}
			}
			m_Waiters.Clear();
		}

		/// <summary>Ends it without resuming the coroutines that wait for it (they keep waiting, as in Unity).</summary>
		internal void Stop()
		{
			m_Finished = true;
			m_Owner.m_Coroutines.Remove(this);
			EngineHost.s_Coroutines.Remove(this);
		}
	}
}
