using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The prefabs of the game's project (blank art), registered under the asset paths the data
	/// names (AssetList) and under the paths the Start scene's Starter refers to.
	/// </summary>
	public static class Prefabs
	{
		public const string Energy = "Starter/Energy";
		public const string Leaderboard = "Starter/Leaderboard";
		public const string Achievements = "Starter/AchievementManager";
		public const string UnitIcon = "UI/UnitIcon";
		public const string PointNote = "UI/PointNotification";
		public const string QuestNote = "UI/QuestNotification";

		public static void Register()
		{
			Prefab(Energy).AddComponent<Energy>();
			Leaderboard board = Prefab(Leaderboard).AddComponent<Leaderboard>();
			Fields.Set(board, "useFill", true);
			Fields.Set(board, "fillNames", new[] { "Astrid", "Bjorn", "Cnut", "Dagny", "Erik", "Freya" });
			Prefab(Achievements).AddComponent<AchievementManager>();

			foreach (string unit in new[] { "Viking", "Grunt", "Brute", "Runner" })
			{
				Unit("Units/" + unit);
			}
			foreach (string item in new[] { "Axe", "Hammer", "Spear", "StormAxe", "Boomerang", "GoldenAxe", "Tunic", "Armor" })
			{
				GameObject go = Prefab("Equipment/" + item);
				go.AddComponent<CircleCollider2D>().radius = 0.5f;
				go.AddComponent<SpriteRenderer>();
			}

			Prefab("Consumables/Trap").AddComponent<Trap>();
			Prefab("Powers/Lightning").AddComponent<PowerAsset>();
			foreach (string path in new[] { "Environments/Meadow", "Environments/Snow", "Props/Tree", "Props/Rock", "Effects/Spark" })
			{
				Prefab(path);
			}
			Prefab("Worlds/StartWorld").AddComponent<UIStartWorld>();

			GameObject icon = Prefab(UnitIcon);
			icon.AddComponent<RectTransform>();
			icon.AddComponent<Image>();
			icon.AddComponent<LayoutElement>().preferredWidth = 100f;
			Note(PointNote, true);
			Note(QuestNote, false);
		}

		/// <summary>An empty prefab asset: registered before it gets components, so none of them wakes.</summary>
		private static GameObject Prefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			EngineHost.RegisterPrefab(path, go);
			return go;
		}

		/// <summary>An objective notification: its value text and, for a point objective, its stars.</summary>
		private static void Note(string path, bool isPoint)
		{
			GameObject go = Prefab(path);
			go.AddComponent<RectTransform>();
			UIObjectiveNotification note = go.AddComponent<UIObjectiveNotification>();
			Fields.Set(note, "isPointNotification", isPoint);
			Fields.Set(note, "valueText", Ui.Text(go.transform, "Value"));
			if (isPoint)
			{
				Fields.Set(note, "stars", new[] { Ui.Node("Star0", go.transform), Ui.Node("Star1", go.transform), Ui.Node("Star2", go.transform) });
			}
		}

		/// <summary>A Spine unit: skeleton with the Idle, Throw and Death clips, its animation and slot controllers.</summary>
		private static void Unit(string path)
		{
			GameObject go = Prefab(path);
			SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
			skeleton.skeletonDataAsset = new SkeletonDataAsset();
			skeleton.skeletonDataAsset.skeletonData.animations.Add(new Spine.Animation("Idle", 1f));
			skeleton.skeletonDataAsset.skeletonData.animations.Add(new Spine.Animation("Throw", 0.4f));
			skeleton.skeletonDataAsset.skeletonData.animations.Add(new Spine.Animation("Death", 0.5f));
			go.AddComponent<SpineAnimationController>();
			go.AddComponent<SpineSlotController>();
		}
	}
}
