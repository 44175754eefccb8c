using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GameTests {
	/// <summary>
	/// What the Game scene would hold, built in code: a main camera over the lanes, the
	/// LevelController and the Game, with the example's prefabs registered.
	/// </summary>
	static class GameplaySupport {
		/// <summary>The Game scene: camera (x -17.8..17.8, y -5..15), LevelController, Game.</summary>
		public static Game BuildScene() {
			Example.Prefabs.Register();
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 5f, -10f);
			camera.AddComponent<Camera>().orthographicSize = 10f;
			new GameObject("Level").AddComponent<LevelController>();
			return new GameObject("Game").AddComponent<Game>();
		}

		/// <summary>Builds the scene, plays the level and steps until it plays and its first wave spawned.</summary>
		public static Game Play(int worldId, int levelId) {
			Game game = Game.Instance ?? BuildScene();
			game.Play(DataStorage.Worlds.Get(worldId).Get(levelId));
			for (int i = 0; i < 200 && game.Current != Game.EState.Playing; i++) EngineHost.Step();
			EngineHost.Step();
			return game;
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
