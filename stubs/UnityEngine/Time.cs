// Stand-in for the Unity engine: UnityEngine.Time, the frame clock that EngineHost.Step advances (no real clock is read).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static bool s_InFixedStep;
		internal static int s_FrameCount;

		/// <summary>The scaled time of this frame (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime
		{
			get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		/// <summary>The fixed step: FixedUpdate runs once for each 0.02 s of scaled time.</summary>
		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		public static float timeScale { get; set; } = 1f;

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void ResetState()
		{
			s_Time = 0.0;
			s_FixedTime = 0.0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_InFixedStep = false;
			s_FrameCount = 0;
			timeScale = 1f;
		}
	}
}
