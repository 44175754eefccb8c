// Stand-in for the Unity engine: UnityEngine.Debug, log calls recorded in EngineHost.Logs.
namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>EngineHost.IsDebugBuild.</summary>
		public static bool isDebugBuild
		{
			get { return EngineHost.IsDebugBuild; }
		}

		public static void Log(object message)
		{
			EngineHost.AddLog("Log", message);
		}

		public static void LogWarning(object message)
		{
			EngineHost.AddLog("Warning", message);
		}

		public static void LogError(object message)
		{
			EngineHost.AddLog("Error", message);
		}

		/// <summary>Editor scene-view drawing: nothing to draw in the stand-in.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}
}
