using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave of the current level: the wave objects it spawns and the units it has spawned. Each
/// object spawns once, Delay game seconds after the wave starts, in its lane: x at LaneXLength plus
/// the lane times LaneXDistance plus the wave's x offset (a target level's XOffset), y at
/// LaneYStartPosition plus the lane times LaneYDistance (from the Configuration). The wave is
/// cleared when everything has spawned and no enemy of it is alive.
/// </summary>
public class WaveLoaded
{
	private readonly int index;
	private readonly Data.WaveObject[] objects;
	private readonly bool[] spawned;
	private readonly float xOffset;
	/// <summary>
	/// The spawned units not yet back in their pool.
	/// </summary>
	private readonly List<UnitController> units = new List<UnitController>();

	public WaveLoaded(int index, Data.WaveObject[] objects, float xOffset)
	{
		this.index = index;
		this.objects = objects;
		this.xOffset = xOffset;
		spawned = new bool[objects.Length];
	}

	public Data.WaveObject[] Objects { get { return objects; } }

	internal bool IsCleared
	{
		get
		{
			for (int i = 0; i < spawned.Length; i++)
			{
				if (!spawned[i])
				{
					return false;
				}
			}

			for (int i = 0; i < units.Count; i++)
			{
				AiControls ai = units[i].Controls as AiControls;
				if (ai != null && ai.State == AiControls.EState.Alive)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Spawns every object whose delay has passed at this time of the wave. An object whose unit
	/// has no pool is skipped with a warning.
	/// </summary>
	internal void Spawn(float time)
	{
		Data.Configuration config = DataStorage.Configuration;

		for (int i = 0; i < objects.Length; i++)
		{
			if (spawned[i] || objects[i].Delay > time)
			{
				continue;
			}
			spawned[i] = true;

			Data.WaveObject obj = objects[i];
			UnitController unit = Pool.Get(1024 + obj.UnitId) as UnitController;
			if (unit == null)
			{
				Debug.LogWarning("No pooled unit <" + obj.UnitId + "> for wave " + index);
				continue;
			}

			unit.transform.position = new Vector3(config.LaneXLength + obj.Lane * config.LaneXDistance + xOffset, config.LaneYStartPosition + obj.Lane * config.LaneYDistance, 0f);
			unit.onReturned += OnUnitReturned;
			units.Add(unit);
		}
	}

	/// <summary>
	/// Back to before the first spawn; units still out are forgotten, not returned.
	/// </summary>
	internal void Reset()
	{
		for (int i = 0; i < units.Count; i++)
		{
			units[i].onReturned -= OnUnitReturned;
		}
		units.Clear();

		for (int i = 0; i < spawned.Length; i++)
		{
			spawned[i] = false;
		}
	}

	private void OnUnitReturned(UnitController unit)
	{
		unit.onReturned -= OnUnitReturned;
		units.Remove(unit);
	}
}
