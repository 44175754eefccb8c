using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The "Game" scene: the level's camera, the LevelController and the Game (which plays the level
	/// SceneChanger's GameScene names), and the level canvas: HUD, countdown, pause, revive offer,
	/// end screen and currency bar.
	/// </summary>
	public static class LevelScene
	{
		public const string Name = "Game";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, Build);
		}

		public static void Build()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 3.3f, -10f);
			cam.AddComponent<Camera>().orthographicSize = 8f;
			new GameObject("EventSystem").AddComponent<EventSystem>();
			new GameObject("LevelController").AddComponent<LevelController>();
			new GameObject("Game").AddComponent<Game>();

			Transform canvas = MainScene.Canvas();
			UIFormGame hud = Ui.Form<UIFormGame>(canvas, true);
			Fields.Set(hud, "pauseButton", Ui.Button<UIButton>(hud.transform, "Pause", "II"));

			UIFormCountdown countdown = Ui.Form<UIFormCountdown>(canvas, false);
			Text label = Ui.Text(countdown.transform, "Label", "3");
			Fields.Set(countdown, "label", label);
			Fields.Set(countdown, "modifier", Ui.Modifier<UIModifier>(label.gameObject, 0.25f));
			Fields.Set(countdown, "useCustomZeroText", true);
			Image overlay = Ui.Image(countdown.transform, "Overlay");
			overlay.color = new Color(0f, 0f, 0f, 0.5f);
			Fields.Set(countdown, "overlay", overlay);

			BuildPause(canvas);
			BuildRevive(canvas);
			BuildEndGame(canvas);
			MainScene.AddBar(canvas);
			Popups.Build(canvas);
		}

		private static void BuildPause(Transform canvas)
		{
			UIFormPause pause = Ui.Form<UIFormPause>(canvas, false);
			Transform t = pause.transform;
			Fields.Set(pause, "levelNumber", Ui.Text(t, "LevelNumber"));
			Fields.Set(pause, "levelName", Ui.Text(t, "LevelName"));
			Fields.Set(pause, "pauseHomeButton", Ui.Button<UIButtonBehaviour>(t, "Home", "HOME"));
			Fields.Set(pause, "pauseReplayButton", MainScene.EnergyButton(t, "Replay", "REPLAY"));
			Fields.Set(pause, "pauseResumeButton", Ui.Button<UIButtonBehaviour>(t, "Resume", "RESUME"));
			Fields.Set(pause, "facebookButton", Ui.Button<UIButtonBehaviour>(t, "Facebook", "LOGIN"));
			Fields.Set(pause, "inviteButton", Ui.Button<UIButtonBehaviour>(t, "Invite", "INVITE"));

			ScrollRect scroll = Ui.Node("Units", t).AddComponent<ScrollRect>();
			RectTransform content = Ui.Node("Content", scroll.transform).GetComponent<RectTransform>();
			Fields.Set(pause, "unitScrollRect", scroll);
			Fields.Set(pause, "unitContentTransform", content);
			Fields.Set(pause, "unitContent", scroll.GetComponent<RectTransform>());
			Fields.Set(pause, "unitPrefab", Resources.Load<RectTransform>(Prefabs.UnitIcon));

			SpriteAtlas atlas = Ui.Node("UnitAtlas", t).AddComponent<SpriteAtlas>();
			string[] names = { "Viking", "Grunt", "Brute", "Runner", "Unknown" };
			Sprite[] sprites = new Sprite[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				sprites[i] = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
				sprites[i].name = names[i];
			}
			Fields.Set(atlas, "sprites", sprites);
			Fields.Set(pause, "unitAtlas", atlas);

			Fields.Set(pause, "currentObjectives", Ui.Objectives(t, 3));
			Fields.Set(pause, "leaderboardContent", Ui.Node("Leaderboard", t).AddComponent<UILeaderboardContent>());
		}

		private static void BuildRevive(Transform canvas)
		{
			UIFormRevive revive = Ui.Form<UIFormRevive>(canvas, false);
			Transform t = revive.transform;
			Fields.Set(revive, "textPrice", Ui.Text(t, "Price"));
			Fields.Set(revive, "buttonClose", Ui.Button<UIButton>(t, "Close", "X"));
			Fields.Set(revive, "buttonGoldOk", Ui.Button<UIButtonBehaviour>(t, "Pay", "REVIVE"));
			GameObject video = Ui.Node("RewardVideo", t);
			Fields.Set(revive, "rewardVideoRootObj", video);
			UIProductRewardVideo product = video.AddComponent<UIProductRewardVideo>();
			Fields.Set(product, "button", video.AddComponent<Button>());
			Fields.Set(product, "placement", Data.EAdPlacement.revive);
			// Unity loads an unset serialized string as "", never null.
			Fields.Set(product, "incentiveKey", "");
			Fields.Set(revive, "rewardVideoButton", product);
			Fields.Set(revive, "rewardVideoButtonOk", Ui.Button<UIButtonBehaviour>(t, "Watch", "WATCH"));
			Fields.Set(revive, "modifierSize", Ui.Modifier<UISizeModifier>(Ui.Node("Panel", t), 0.3f));
			Fields.Set(revive, "timerFill", Ui.Image(t, "Timer"));
		}

		private static void BuildEndGame(Transform canvas)
		{
			UIFormEndGame end = Ui.Form<UIFormEndGame>(canvas, false);
			Transform t = end.transform;

			UIBanner banner = Ui.Node("Banner", t).AddComponent<UIBanner>();
			Fields.Set(banner, "text", Ui.Text(banner.transform, "Text"));
			Fields.Set(banner, "styles", new[] { Ui.Node("Win", banner.transform), Ui.Node("Loss", banner.transform) });
			Fields.Set(end, "banner", banner);

			UISubClaimReward claim = Ui.Node("ClaimReward", t).AddComponent<UISubClaimReward>();
			Fields.Set(claim, "group", claim.gameObject.AddComponent<CanvasGroup>());
			Fields.Set(claim, "textPoints", Ui.Text(claim.transform, "Points"));
			GameObject[] slots = new GameObject[3];
			UIModifier[] claims = new UIModifier[3];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = Ui.Node("Reward" + i, claim.transform);
				claims[i] = Ui.Modifier<UIModifier>(slots[i], 0.3f);
			}
			Fields.Set(claim, "rewardSlots", slots);
			Fields.Set(claim, "claimModifiers", claims);
			Fields.Set(end, "subClaimReward", claim);

			UISubHighscore high = Ui.Node("Highscore", t).AddComponent<UISubHighscore>();
			Transform h = high.transform;
			Fields.Set(high, "group", high.gameObject.AddComponent<CanvasGroup>());
			Fields.Set(high, "textPoints", Ui.Text(h, "Points"));
			Fields.Set(high, "textObj", Ui.Node("PointsLabel", h));
			GameObject stars = Ui.Node("Stars", h);
			Fields.Set(high, "starsObj", stars);
			Fields.Set(high, "stars", new[] { Ui.Image(stars.transform, "Star0"), Ui.Image(stars.transform, "Star1"), Ui.Image(stars.transform, "Star2") });
			Fields.Set(high, "leaderboardContent", Ui.Node("Leaderboard", h).AddComponent<UILeaderboardContent>());
			Fields.Set(high, "facebookLoginButton", Ui.Button<UIButtonBehaviour>(h, "Facebook", "LOGIN"));
			Fields.Set(high, "facebookInviteButton", Ui.Button<UIButtonBehaviour>(h, "Invite", "INVITE"));
			GameObject won = Ui.Node("ButtonsSuccess", h);
			GameObject lost = Ui.Node("ButtonsFailure", h);
			Fields.Set(high, "buttonsSuccessObj", won);
			Fields.Set(high, "buttonsFailureObj", lost);
			Fields.Set(high, "buttonSuccesReplay", MainScene.EnergyButton(won.transform, "Replay", "REPLAY"));
			Fields.Set(high, "buttonSuccesNext", Ui.Button<UIButtonBehaviour>(won.transform, "Map", "MAP"));
			Fields.Set(high, "buttonSuccesNextLevel", MainScene.EnergyButton(won.transform, "NextLevel", "NEXT"));
			Fields.Set(high, "buttonFailureHome", Ui.Button<UIButtonBehaviour>(lost.transform, "Home", "HOME"));
			Fields.Set(high, "buttonFailureReplay", MainScene.EnergyButton(lost.transform, "Replay", "REPLAY"));
			Fields.Set(end, "subHighscore", high);
		}
	}
}
