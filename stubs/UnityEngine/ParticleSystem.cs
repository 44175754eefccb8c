// Stand-in for the Unity engine: UnityEngine.ParticleSystem; Play is kept as a flag, no particles are simulated.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool m_IsPlaying;

		/// <summary>True after Play.</summary>
		internal bool isPlaying
		{
			get { return m_IsPlaying; }
		}

		public void Play()
		{
			m_IsPlaying = true;
		}
	}
}
