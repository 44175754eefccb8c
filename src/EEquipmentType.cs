/// <summary>
/// Kind of equipment. The names double as physics layer names (EquipmentItem) and, lower-cased,
/// as Spine slot names (SpineSlotController).
/// </summary>
public enum EEquipmentType
{
	Weapon,
	Outfit
}
