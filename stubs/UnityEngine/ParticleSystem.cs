// Stand-in for the Unity engine: UnityEngine.ParticleSystem; no particles are simulated.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		/// <summary>Nothing is simulated, so nothing starts.</summary>
		public void Play()
		{
		}
	}
}
