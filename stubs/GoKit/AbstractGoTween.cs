// Replacement for the GoKit tween library: what Go runs every frame.
public abstract class AbstractGoTween
{
	/// <summary>
	/// Advances by deltaTime; true when the tween has finished and is to be dropped.
	/// </summary>
	internal abstract bool update(float deltaTime);
}
