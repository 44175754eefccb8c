using System;
using UnityEngine;
using UnityEngine.UI;
using Example;

namespace GameTests {
	/// <summary>
	/// Builds the Game scene as Unity would load it for the in-level screen tests: the services that
	/// live across scenes, then (scene "Game") LevelController, Game with the Viking player and a
	/// canvas with UIManager and the level's forms, serialized fields set as the loader would.
	/// </summary>
	public abstract class ScreenSupport : EngineTest {
		protected LevelController level;
		protected Game game;
		protected UIFormBase bar;
		protected UIFormGame hud;
		protected UIFormPause pause;
		protected UIFormCountdown countdown;
		protected UIFormBlink blink;
		protected UIFormRevive revive;
		protected UIFormEndGame endGame;
		protected UIFormObjectiveNotify notify;
		protected UIFormAchievementNotification toast;
		protected UIFormConsumables boosts;
		protected UIFormShopIAP shopIAP;
		protected UIFormShopEnergy shopEnergy;
		protected UISubClaimReward claim;
		protected UISubHighscore highscore;
		protected Transform canvas;

		/// <summary>Starts a level from the Game scene's start and runs until its countdown ends.</summary>
		protected void StartLevel(int worldId, int levelId, int maxUnitCount = 5) {
			Example.Prefabs.Register();
			Node("Services").AddComponent<SceneChanger>();
			Node("Energy").AddComponent<Energy>();
			Node("Ads").AddComponent<AdsManager>();
			Node("Achievements").AddComponent<AchievementManager>();
			EngineHost.RegisterScene("Main", () => { });
			EngineHost.RegisterScene("Game", () => BuildGame(maxUnitCount));
			var scene = (GameScene)SceneChanger.Instance.GetScene(EScene.Game);
			scene.Set(DataStorage.Worlds.Get(worldId).Get(levelId), false);
			Application.LoadLevel("Game");
			Session.RunUntil(() => State == "Playing", 10f);
		}

		/// <summary>Game.Statistics.Points, the session's points.</summary>
		protected GameSessionStatistics.PointStatistics Points {
			get { return game.Statistics.Points; }
		}

		/// <summary>Frames of 0.1 s until Game.Current is that state (at most 60 s).</summary>
		protected void RunUntil(string state) {
			for (int i = 0; i < 600 && State != state; i++) { EngineHost.Step(0.1f); }
		}

		/// <summary>The player's hits: the points, then every enemy killed as it comes, until the level is won.</summary>
		protected void Win(int points) {
			Points.Add(points);
			for (int i = 0; i < 600 && State != "Won"; i++) {
				foreach (UnitController u in Pool.GetAllUsed<UnitController>()) {
					AiControls ai = u.Controls as AiControls;
					if (ai != null) { ai.Kill(); }
				}
				EngineHost.Step(0.1f);
			}
		}

		/// <summary>Game.Current (None, Playing, Dead, Won, Lost).</summary>
		protected string State {
			get { return game.Current.ToString(); }
		}

		protected static void Frames(int count, float dt = 1f / 60f) {
			for (int i = 0; i < count; i++) {
				EngineHost.Step(dt);
			}
		}

		protected static T Child<T>(Component c, string name) where T : Component {
			foreach (T t in c.GetComponentsInChildren<T>(true)) {
				if (t.name == name) { return t; }
			}
			return null;
		}

		private void BuildGame(int maxUnitCount) {
			Node("Audio").AddComponent<UIAudioController>();
			level = Node("Level").AddComponent<LevelController>();
			game = Node("Game").AddComponent<Game>();
			canvas = MainScene.Canvas();
			bar = MainScene.AddBar(canvas);
			Form<UIFormConfirmation>(false, null);
			hud = Form<UIFormGame>(true, f => {
				Set(f, "pauseButton", Btn<UIButton>(f, "Pause"));
				Set(f, "consumablesButton", Btn<UIButton>(f, "Boosts"));
			});
			pause = Form<UIFormPause>(false, f => {
				Set(f, "_isClosable", true);
				Set(f, "levelNumber", Label(f, "Number"));
				Set(f, "levelName", Label(f, "Name"));
				Set(f, "pauseHomeButton", Btn<UIButtonBehaviour>(f, "Home"));
				Set(f, "pauseReplayButton", Btn<UIButtonEnergy>(f, "Replay"));
				Set(f, "pauseResumeButton", Btn<UIButtonBehaviour>(f, "Resume"));
				Set(f, "facebookButton", Btn<UIButtonBehaviour>(f, "Facebook"));
				Set(f, "inviteButton", Btn<UIButtonBehaviour>(f, "Invite"));
				Set(f, "maxUnitCount", maxUnitCount);
				Set(f, "unitScrollRect", Node("Scroll", f.transform).AddComponent<ScrollRect>());
				Set(f, "unitContentTransform", Rect(f, "Icons"));
				Set(f, "unitContent", Rect(f, "Strip"));
				Set(f, "unitPrefab", Resources.Load<GameObject>(Example.Prefabs.UnitIcon).GetComponent<RectTransform>());
				SpriteAtlas atlas = Node("Atlas", f.transform).AddComponent<SpriteAtlas>();
				Set(atlas, "sprites", new[] { Icon("Grunt"), Icon("Brute"), Icon("Unknown") });
				Set(f, "unitAtlas", atlas);
				var objectives = new UILargeObjective[4];
				for (int i = 0; i < objectives.Length; i++) {
					objectives[i] = Node("Objective" + i, f.transform).AddComponent<UILargeObjective>();
					Set(objectives[i], "valueText", Label(objectives[i], "Value"));
				}
				Set(f, "currentObjectives", objectives);
				Set(f, "leaderboardContent", Node("Board", f.transform).AddComponent<UILeaderboardContent>());
			});
			countdown = Form<UIFormCountdown>(false, f => {
				Set(f, "label", Label(f, "Label"));
				Set(f, "modifier", Node("Pop", f.transform).AddComponent<UIModifier>());
				Set(f, "useCustomZeroText", true);
				Image overlay = Node("Overlay", f.transform).AddComponent<Image>();
				overlay.color = new Color(0f, 0f, 0f, 0.5f);
				Set(f, "overlay", overlay);
			});
			blink = Form<UIFormBlink>(false, f => Set(f, "image", Node("White", f.transform).AddComponent<Image>()));
			revive = Form<UIFormRevive>(false, f => {
				Set(f, "textPrice", Label(f, "Price"));
				Set(f, "buttonClose", Btn<UIButton>(f, "Close"));
				Set(f, "buttonGoldOk", Btn<UIButtonBehaviour>(f, "Pay"));
				GameObject video = Node("Video", f.transform);
				Set(f, "rewardVideoRootObj", video);
				UIProductRewardVideo product = Btn<UIProductRewardVideo>(video.transform, "VideoProduct");
				Set(product, "button", product.GetComponent<Button>());
				Set(product, "placement", Data.EAdPlacement.revive);
				Set(product, "incentiveKey", "");
				Set(f, "rewardVideoButton", product);
				Set(f, "rewardVideoButtonOk", Btn<UIButtonBehaviour>(video.transform, "Watch"));
				Set(f, "modifierSize", Rect(f, "Size").gameObject.AddComponent<UISizeModifier>());
				Set(f, "timerFill", Node("Timer", f.transform).AddComponent<Image>());
			});
			endGame = Form<UIFormEndGame>(false, f => {
				Set(f, "_isClosable", true);
				claim = Node("Claim", f.transform).AddComponent<UISubClaimReward>();
				Set(claim, "group", claim.gameObject.AddComponent<CanvasGroup>());
				Set(claim, "textPoints", Label(claim, "Points"));
				highscore = Node("Highscore", f.transform).AddComponent<UISubHighscore>();
				Set(highscore, "group", highscore.gameObject.AddComponent<CanvasGroup>());
				Set(highscore, "textPoints", Label(highscore, "Points"));
				Set(highscore, "textObj", Node("PointsRoot", highscore.transform));
				Set(highscore, "starsObj", Node("Stars", highscore.transform));
				Set(highscore, "leaderboardContent", Node("Board", highscore.transform).AddComponent<UILeaderboardContent>());
				Set(highscore, "facebookLoginButton", Btn<UIButtonBehaviour>(highscore, "Facebook"));
				Set(highscore, "facebookInviteButton", Btn<UIButtonBehaviour>(highscore, "Invite"));
				GameObject won = Node("Won", highscore.transform), lost = Node("Lost", highscore.transform);
				Set(highscore, "buttonsSuccessObj", won);
				Set(highscore, "buttonsFailureObj", lost);
				Set(highscore, "buttonSuccesReplay", Btn<UIButtonEnergy>(won.transform, "Replay"));
				Set(highscore, "buttonSuccesNext", Btn<UIButtonBehaviour>(won.transform, "Home"));
				Set(highscore, "buttonSuccesNextLevel", Btn<UIButtonEnergy>(won.transform, "Next"));
				Set(highscore, "buttonFailureHome", Btn<UIButtonBehaviour>(lost.transform, "Home"));
				Set(highscore, "buttonFailureReplay", Btn<UIButtonEnergy>(lost.transform, "Replay"));
				UIBanner banner = Node("Banner", f.transform).AddComponent<UIBanner>();
				Set(banner, "text", Label(banner, "Text"));
				Set(banner, "styles", new[] { Node("WinLook", banner.transform), Node("LossLook", banner.transform) });
				Set(f, "banner", banner);
				Set(f, "subClaimReward", claim);
				Set(f, "subHighscore", highscore);
			});
			notify = Form<UIFormObjectiveNotify>(true, f => {
				Set(f, "pointPrefab", Note(true));
				Set(f, "questPrefab", Note(false));
				Set(f, "rootTransform", Rect(f, "Root"));
			});
			toast = Form<UIFormAchievementNotification>(true, f => {
				Set(f, "titleText", Label(f, "Title"));
				Set(f, "descriptionText", Label(f, "Description"));
				UIModifier a = Node("Slide", f.transform).AddComponent<UIModifier>();
				Set(a, "duration", 1f);
				Set(f, "animations", new[] { a });
			});
			boosts = Form<UIFormConsumables>(false, f => {
				Set(f, "_isClosable", true);
				Set(f, "backButton", Btn<UIButton>(f, "Back"));
				Set(f, "contentTransform", Rect(f, "Content"));
				var items = new UILockableConsumable[4];
				for (int i = 0; i < items.Length; i++) {
					items[i] = Node("Item" + i, f.transform, i < 3).AddComponent<UILockableConsumable>();
					Set(items[i], "button", Btn<UIButton>(items[i], "Buy"));
					Set(items[i], "consumableId", i);
				}
				Set(f, "items", items);
				Set(f, "contentSizes", new[] { 100f, 200f, 300f, 400f });
			});
			shopIAP = Form<UIFormShopIAP>(false, null);
			shopEnergy = Form<UIFormShopEnergy>(false, null);
		}

		private T Form<T>(bool visible, Action<T> setup) where T : UIForm {
			T form = Ui.Form<T>(canvas, visible);
			if (setup != null) { setup(form); }
			return form;
		}

		private static GameObject Node(string name, Transform parent = null, bool active = true) {
			var go = new GameObject(name);
			go.SetActive(active);
			if (parent != null) { go.transform.SetParent(parent); }
			return go;
		}

		private static RectTransform Rect(Component parent, string name) {
			return (RectTransform)Ui.Node(name, parent.transform).transform;
		}

		private static Text Label(Component parent, string name) {
			return Node(name, parent.transform).AddComponent<Text>();
		}

		private static T Btn<T>(Component parent, string name) where T : Component {
			GameObject go = Node(name, parent.transform);
			go.AddComponent<Button>();
			return go.AddComponent<T>();
		}

		private static Sprite Icon(string name) {
			Sprite s = Sprite.Create(new Texture2D(4, 4), new UnityEngine.Rect(0, 0, 4, 4), Vector2.zero, 100f, 0, SpriteMeshType.FullRect);
			s.name = name;
			return s;
		}

		private static UIObjectiveNotification Note(bool isPoint) {
			GameObject go = Node(isPoint ? "PointNote" : "QuestNote", null, false);
			go.AddComponent<RectTransform>();
			UIObjectiveNotification n = go.AddComponent<UIObjectiveNotification>();
			Set(n, "isPointNotification", isPoint);
			Set(n, "valueText", Label(n, "Value"));
			EngineHost.RegisterPrefab("UI/" + go.name, go);
			return n;
		}
	}
}
