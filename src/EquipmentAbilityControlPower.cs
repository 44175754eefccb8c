using System.Collections.Generic;

/// <summary>
/// On a hit the weapon also triggers the power consumable the ability names: for All the power's
/// whole effect, for First only on the foremost other live enemy (among the listed units when it
/// affects specific units). Needs the consumable to be loaded in the level.
/// </summary>
public class EquipmentAbilityControlPower : EquipmentAbilityControl
{
	public override void OnUnitHit(UnitController unit)
	{
		base.OnUnitHit(unit);

		Data.EquipmentAbilityPower data = ability as Data.EquipmentAbilityPower;
		if (data == null)
		{
			return;
		}

		Data.ConsumablePower power = DataStorage.Consumables.Get(data.ConsumableId) as Data.ConsumablePower;
		if (power == null)
		{
			return;
		}

		if (data.Type == Data.EquipmentAbilityPower.EType.All)
		{
			power.Apply();
			return;
		}

		List<UnitController> targets = GetLiveUnits(unit);
		for (int i = 0; i < targets.Count; i++)
		{
			if (!IsListed(targets[i], data.AffectsSpecificUnits, data.UnitIds))
			{
				continue;
			}

			power.Apply(targets[i]);
			break;
		}
	}
}
