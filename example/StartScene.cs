using UnityEngine;

namespace Example
{
	/// <summary>
	/// The "Start" scene: the persistent services (each keeps itself across scene loads), the
	/// Starter with its three prefabs, and its start-up: load the data, create the Starter's
	/// services, change to the Main scene.
	/// </summary>
	public static class StartScene
	{
		public const string Name = "Start";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, Build);
		}

		public static void Build()
		{
			SceneChanger changer = new GameObject("SceneChanger").AddComponent<SceneChanger>();
			// Children of the changer's object, so they survive the scene changes with it.
			GameObject loading = new GameObject("LoadingScreen");
			loading.transform.SetParent(changer.transform);
			Fields.Set(changer, "loadingScreen", loading.AddComponent<LoadingScreenPlay>());
			loading.SetActive(false);
			GameObject audio = new GameObject("UIAudioController");
			audio.transform.SetParent(changer.transform);
			audio.AddComponent<UIAudioController>();

			new GameObject("AdsManager").AddComponent<AdsManager>();
			new GameObject("IAPManager").AddComponent<IAPManager>();
			new GameObject("WebBackendHandler").AddComponent<WebBackendHandler>();
			new GameObject("WebBackendFileHistory").AddComponent<WebBackendFileHistory>();
			new GameObject("FacebookLoginHandler").AddComponent<FacebookLoginHandler>();
			new GameObject("Friends").AddComponent<Friends>();
			new GameObject("GiftReward").AddComponent<GiftReward>();
			new GameObject("Analytics").AddComponent<Analytics>();
			new GameObject("LocalNotificationManager").AddComponent<LocalNotificationManager>();

			Starter starter = new GameObject("Starter").AddComponent<Starter>();
			Fields.Set(starter, "prefabEnergy", Resources.Load<Energy>(Prefabs.Energy));
			Fields.Set(starter, "prefabLeaderboard", Resources.Load<Leaderboard>(Prefabs.Leaderboard));
			Fields.Set(starter, "prefabAchievement", Resources.Load<AchievementManager>(Prefabs.Achievements));

			new GameObject("Bootstrap").AddComponent<Bootstrap>().onStart = () =>
			{
				DataStorage.Load();
				starter.Create();
				SceneChanger.Instance.ChangeTo(EScene.Main);
			};
		}
	}
}
