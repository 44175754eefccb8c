// Stand-in for the Unity engine: UnityEngine.AsyncOperation, what Resources.UnloadUnusedAssets returns; the stand-in's operations are done at once (a coroutine yielding one waits a frame).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
	}
}
