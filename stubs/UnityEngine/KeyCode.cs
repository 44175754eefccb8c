// Stand-in for the Unity engine: UnityEngine.KeyCode, keyboard keys (the ones the game reads).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		C = 99,
		E = 101
	}
}
