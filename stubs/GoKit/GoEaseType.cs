// Replacement for the GoKit tween library: the ease curves (Linear is the default of a new GoTweenConfig).
public enum GoEaseType
{
	Linear,
	SineInOut
}
