// Stand-in for the Unity engine: UnityEngine.CanvasGroup, keeps the alpha of a UI group.
namespace UnityEngine
{
	public sealed class CanvasGroup : Component
	{
		[SerializeField]
		private float m_Alpha = 1f;

		/// <summary>Clamped to [0, 1], as in Unity.</summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}
	}
}
