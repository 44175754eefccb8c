// Replacement for the GoKit tween library: how a tween runs its next iteration.
public enum GoLoopType
{
	// Every iteration runs from the start to the end again.
	RestartFromBeginning,
	// Every other iteration runs backwards, from the end to the start.
	PingPong
}
