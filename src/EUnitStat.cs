/// <summary>
/// Unit stats; the byte value indexes the stat arrays (UnitStats keeps the first four).
/// </summary>
public enum EUnitStat : byte
{
	Movement,
	AttackSpeed,
	AxeSize
}
