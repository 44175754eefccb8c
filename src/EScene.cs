/// <summary>
/// Scenes the scene changer switches between.
/// </summary>
public enum EScene
{
	Main,
	Game
}
