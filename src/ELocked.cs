/// <summary>
/// Lock request passed with a play state: Lock holds the state until an Unlock.
/// </summary>
public enum ELocked
{
	None,
	Lock,
	Unlock
}
