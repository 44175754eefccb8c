/// <summary>
/// Element of a power or a weapon.
/// </summary>
public enum EElementType
{
	Lightning
}
