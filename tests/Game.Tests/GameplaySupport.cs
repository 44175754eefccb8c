using System.Collections.Generic;
using Example;
using UnityEngine;

namespace GameTests {
	/// <summary>
	/// Levels played in the example's Game scene. Level 1-0 is the tests' plain level: no tutorial,
	/// its first wave a Grunt on lane 2 (y 4.4) and a Brute one second later.
	/// </summary>
	static class GameplaySupport {
		/// <summary>
		/// The example's session to the Game scene playing the level, as the play popup starts it (a
		/// second call plays the level in the same scene); steps until the countdown has ended and the
		/// first wave spawned. Data changes go after Session.Begin(), which loads the data.
		/// </summary>
		public static Game Play(int worldId, int levelId) {
			if (SceneChanger.Instance == null) Session.Begin();
			if (Game.Instance == null) Session.PlayLevel(worldId, levelId);
			else Game.Instance.Play(DataStorage.Worlds.Get(worldId).Get(levelId));
			Session.RunUntil(() => Game.Instance.Current == Game.EState.Playing && LevelController.Instance.PlayState == EPlayState.Playing, 10f);
			EngineHost.Step();
			return Game.Instance;
		}

		/// <summary>The boosts locked at the start (power, traps, weapon element) unlocked, as later progress would.</summary>
		public static void UnlockConsumables() {
			foreach (int id in new[] { 2, 4, 5 }) Prefs.SetConsumableUnlocked(id);
			DataStorage.Load();
		}

		/// <summary>The enemies in use, foremost first.</summary>
		public static List<UnitController> Enemies() {
			var list = new List<UnitController>(Pool.GetAllUsed<UnitController>());
			list.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
			return list;
		}

		/// <summary>Throws the player's weapon along a 10-unit line to the right.</summary>
		public static FWeapon Throw() {
			UnitController player = Game.Instance.GetPlayer(0);
			PlayerControls controls = (PlayerControls)player.Controls;
			controls.SetWeaponInput(TouchPhase.Began, new Vector2(-13f, 0f));
			controls.SetWeaponInput(TouchPhase.Ended, new Vector2(-3f, 0f));
			return controls.Weapon;
		}
	}
}
