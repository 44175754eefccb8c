using UnityEngine;

/// <summary>
/// Each hit drops the ability's drop type with its percentage chance: soft currency gives the
/// player one coin. GetPoolId names the pool of an asset's objects (the traps use it too).
/// </summary>
public class EquipmentAbilityControlDrop : EquipmentAbilityControl
{
	/// <summary>
	/// The pool hash of an asset's objects. Asset pools take the negative range, so they never meet
	/// the unit pools (1024 + unit id).
	/// </summary>
	public static int GetPoolId(int assetId)
	{
		return -1 - assetId;
	}

	public override void OnUnitHit(UnitController unit)
	{
		base.OnUnitHit(unit);

		Data.EquipmentAbilityDrop drop = ability as Data.EquipmentAbilityDrop;
		if (drop == null || Random.Range(0, 100) >= drop.Percentage)
		{
			return;
		}

		switch (drop.DropType)
		{
			case EDropType.SoftCurrency:
				Prefs.AddSoftCurrency(1);
				break;
		}
	}
}
