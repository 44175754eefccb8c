// Replacement for the GoKit tween library: one value of the target that a tween drives.
public abstract class AbstractTweenProperty
{
	/// <summary>
	/// Reads the start value from the target; runs once, on the tween's first update.
	/// </summary>
	internal abstract void prepareForUse(object target);

	/// <summary>
	/// Sets the value at eased progress 0 (start) to 1 (end).
	/// </summary>
	internal abstract void tick(float easedProgress);
}
