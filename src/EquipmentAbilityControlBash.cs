using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a hit the weapon also bashes other live enemies (the foremost one for First, all for All,
/// only the listed units when it affects specific units): each stands locked for the ability's
/// time in game seconds and is worth PointBash.
/// </summary>
public class EquipmentAbilityControlBash : EquipmentAbilityControl
{
	public override void OnUnitHit(UnitController unit)
	{
		base.OnUnitHit(unit);

		Data.EquipmentAbilityBash bash = ability as Data.EquipmentAbilityBash;
		if (bash == null)
		{
			return;
		}

		List<UnitController> targets = GetLiveUnits(unit);
		for (int i = 0; i < targets.Count; i++)
		{
			if (!IsListed(targets[i], bash.AffectsSpecificUnits, bash.UnitIds))
			{
				continue;
			}

			StartCoroutine(DoBash(targets[i], bash.Value));
			Game.AddPoints(DataStorage.Configuration.PointBash);
			Game.AddKills(0, 1);

			if (bash.Type == Data.EquipmentAbilityBash.EType.First)
			{
				break;
			}
		}
	}

	private IEnumerator DoBash(UnitController target, float time)
	{
		target.SetPlayState(EPlayState.Paused, ELocked.Lock);
		yield return StartCoroutine(WaitForSecondsGameTime.Go(time));

		LevelController level = LevelController.Instance;
		target.SetPlayState(level != null ? level.PlayState : EPlayState.Playing, ELocked.Unlock);
	}
}
