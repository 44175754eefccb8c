using UnityEngine;

/// <summary>
/// A trap the traps boost (Data.ConsumableTraps) takes from its pool and lays in a lane: every
/// live enemy that comes within its reach dies and scores Configuration.PointTrapKill.
/// </summary>
public class Trap : MonoPoolable
{
	[SerializeField] private float _reach = 0.5f;

	private void Update()
	{
		UnitController[] units = Pool.GetAllUsed<UnitController>();
		for (int i = 0; i < units.Length; i++)
		{
			AiControls ai = units[i].Controls as AiControls;
			if (ai != null && ai.State == AiControls.EState.Alive && ((Vector2)(units[i].transform.position - transform.position)).magnitude <= _reach)
			{
				ai.Kill();
				Game.AddPoints(DataStorage.Configuration.PointTrapKill);
			}
		}
	}
}
