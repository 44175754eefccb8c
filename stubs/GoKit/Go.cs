// Replacement for the GoKit tween library: runs the added tweens every frame on the engine's update hook.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	private static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	/// <summary>
	/// Adding a tween that is already running does nothing.
	/// </summary>
	public static void addTween(AbstractGoTween tween)
	{
		if (tweens.Contains(tween))
		{
			return;
		}
		tweens.Add(tween);

		// Removing first keeps exactly one subscription, also after the host dropped its handlers.
		EngineHost.onUpdate -= update;
		EngineHost.onUpdate += update;
	}

	/// <summary>
	/// Stops the tween where it is; false when it was not running.
	/// </summary>
	public static bool removeTween(AbstractGoTween tween)
	{
		return tweens.Remove(tween);
	}

	private static void update(float deltaTime)
	{
		// A copy, so tweens added or removed by a completion callback do not disturb this pass.
		AbstractGoTween[] running = tweens.ToArray();
		for (int i = 0; i < running.Length; i++)
		{
			AbstractGoTween tween = running[i];
			if (!tweens.Contains(tween))
			{
				continue;
			}
			if (tween.update(deltaTime))
			{
				tweens.Remove(tween);
			}
		}
	}
}
