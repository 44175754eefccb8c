/// <summary>
/// Whether the level and its units run.
/// </summary>
public enum EPlayState
{
	Playing,
	Paused
}
