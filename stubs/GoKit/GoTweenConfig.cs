// Replacement for the GoKit tween library: the settings and properties a GoTween is built with.
using System.Collections.Generic;

public class GoTweenConfig
{
	public GoEaseType easeType = GoEaseType.Linear;
	public GoLoopType loopType = GoLoopType.RestartFromBeginning;
	// Number of runs of the duration; -1 repeats forever. Each direction of a PingPong is one run.
	public int iterations = 1;

	internal readonly List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();

	public GoTweenConfig()
	{
	}

	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProp)
	{
		tweenProperties.Add(tweenProp);
		return this;
	}
}
