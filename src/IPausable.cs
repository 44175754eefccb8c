/// <summary>
/// Something in the level that follows the level's play state and the game's time scales.
/// </summary>
public interface IPausable
{
	void SetPlayState(EPlayState state, ELocked lockedState = ELocked.None);

	void SetTimeScale(float value);

	void SetUnchangeableTimeScale(float value);
}
