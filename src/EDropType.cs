/// <summary>
/// What an equipment drop ability drops.
/// </summary>
public enum EDropType
{
	SoftCurrency
}
