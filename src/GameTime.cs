using UnityEngine;

/// <summary>
/// The game's own time scale on top of the engine's. Units, equipment, tutorials and in-level
/// effects multiply their delta by TimeScale, so a scale of zero freezes the game while the engine
/// (and the UI) keeps running.
/// </summary>
public static class GameTime
{
	private static float timeScale = 1f;
	private static float originalTimeScale = 1f;

	public static float TimeScale { get { return timeScale; } }

	/// <summary>
	/// The scale the game runs at when it is not frozen: the last non-zero scale set. A caller that
	/// freezes the game with zero restores this value afterwards.
	/// </summary>
	public static float OriginalTimeScale { get { return originalTimeScale; } }

	/// <summary>
	/// The players and the pooled units in use take the new scale at once; other pooled units take
	/// it when they are used again.
	/// </summary>
	public static void SetTimeScale(float timeScale)
	{
		GameTime.timeScale = timeScale;
		if (timeScale != 0f)
		{
			originalTimeScale = timeScale;
		}

		UnitController[] units = Pool.GetAllUsed<UnitController>();
		for (int i = 0; i < units.Length; i++)
		{
			units[i].SetTimeScale(timeScale);
		}

		Game game = Game.Instance;
		if (game == null)
		{
			return;
		}
		for (int i = 0; i < game.PlayerCount; i++)
		{
			game.GetPlayer(i).SetTimeScale(timeScale);
		}
	}
}
