/// <summary>
/// A hit on a listed unit (any unit unless it affects specific units) sends the weapon back to its
/// thrower: on every such hit for All, on the first hit of a throw for First.
/// </summary>
public class EquipmentAbilityControlReturn : EquipmentAbilityControl
{
	public override void OnUnitHit(UnitController unit)
	{
		base.OnUnitHit(unit);

		Data.EquipmentAbilityReturn data = ability as Data.EquipmentAbilityReturn;
		FWeapon weapon = item as FWeapon;
		if (data == null || weapon == null || !IsListed(unit, data.AffectsSpecificUnits, data.UnitIds))
		{
			return;
		}

		if (data.Type == Data.EquipmentAbilityReturn.EType.All || hitCount == 1)
		{
			weapon.ReturnToSender();
		}
	}
}
