using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Ui;

namespace GameTests {
	/// <summary>Jobs 39-40: the in-level tutorial at its wave, and the menu tutorials (level opener, free energy, weapon gift).</summary>
	public class TutorialTests : EngineTest {
		// ==== Scene building, as Unity's loader would fill the serialized fields

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>A UI child with T: the given (name, value) fields first, then the loader's defaults (empty arrays, new serializable objects) and a child for every unset reference.</summary>
		static T Ui<T>(Component parent, params object[] fields) where T : Component {
			return (T)Ui(typeof(T), parent, 2, fields);
		}

		static Component Ui(Type type, Component parent, int depth, params object[] fields) {
			GameObject go = new GameObject(type.Name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent.transform, false);
			Component c = go.GetComponent(type) ?? go.AddComponent(type);
			for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
			for (Type t = type; t.Assembly == typeof(UIForm).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(All)) {
					if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft == typeof(GameObject)) f.SetValue(c, Ui(typeof(RectTransform), c, 0).gameObject);
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(MonoBehaviour) && depth > 0) f.SetValue(c, Ui(ft, c, depth - 1));
					else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && ft.Assembly == t.Assembly) f.SetValue(c, Activator.CreateInstance(ft, true));
				}
			}
			return c;
		}

		/// <summary>Objects made in build wake once it returns, in the order they were made.</summary>
		static void Scene(Action build, bool start = true) {
			EngineHost.RegisterScene("Test", build);
			Application.LoadLevel("Test");
			if (start) EngineHost.Step();
		}

		static void RunUntil(Func<bool> done) {
			Example.Session.RunUntil(done, 50f);
			Assert.True(done());
		}

		// ==== 39 In-level tutorial

		TutorialController tc;
		TutorialDraw draw;
		TutorialCursor cursor;
		TutorialTap tap;
		UIFormGame formGame;
		UIFormTutorial formTutorial;
		object prompt, caption;

		// Level 0-0 asks for tutorial 0 at its first wave; the example's Game scene holds it.
		Game PlayTutorialLevel() {
			Example.Session.Begin();
			Example.Session.PlayLevel(0, 0);
			tc = TutorialController.Instance;
			draw = tc.GetComponentInChildren<TutorialDraw>();
			cursor = Get<TutorialCursor>(tc, "cursor");
			tap = Get<TutorialTap>(tc, "tap");
			formGame = Form<UIFormGame>();
			formTutorial = Form<UIFormTutorial>();
			TutorialText text = Get<TutorialText[]>(formTutorial, "texts")[0];
			prompt = Get<Array>(text, "preWaitingElements").GetValue(0);
			caption = Get<Array>(text, "playingElements").GetValue(0);
			return Game.Instance;
		}

		[Fact]
		public void TutorialShowsWhenItsWaveStartsRunsToItsEndAndGivesTheGameBack() {
			Game game = PlayTutorialLevel();
			UnitController player = game.GetPlayer(0);
			FWeapon weapon = ((PlayerControls)player.Controls).Weapon;

			Assert.True(tc.TutorialCamera.enabled);
			Assert.True(tc.GetComponentInChildren<CircleCollider2D>().enabled);
			Assert.False((bool)game.Statistics.isEnabled);
			Assert.Equal(14f, player.Stats.GetValue(EUnitStat.AttackSpeed));
			Assert.False(player.Slots.GetAt(0).useAbilities || player.Slots.GetAt(1).useAbilities);
			Assert.True(formTutorial.IsVisible);
			Assert.True(formGame.IsVisible);
			Assert.False(draw.IsPlaying);

			RunUntil(() => draw.IsPlaying);
			RunUntil(() => Get<bool>(prompt, "isVisible"));
			Assert.True(tap.gameObject.activeSelf);
			RunUntil(() => cursor.IsVisible);
			Assert.True(cursor.IsPressed);
			Assert.True(Get<bool>(caption, "isVisible"));
			Assert.False(Get<bool>(prompt, "isVisible"));
			var states = new HashSet<FWeapon.EState>();
			RunUntil(() => { states.Add(weapon.State); return !draw.IsPlaying; });
			Assert.Contains(FWeapon.EState.Aiming, states);
			Assert.Contains(FWeapon.EState.Thrown, states);
			Assert.Equal(player.transform.position.x + 8f, cursor.transform.position.x, 3);  // the hand ends at the player + the last draw point
			Assert.Equal(player.transform.position.y - 1.1f, cursor.transform.position.y, 3);

			RunUntil(() => !formTutorial.IsVisible);
			Assert.True(formGame.IsVisible && formGame.IsInputEnabled);
			Assert.Equal(20f, player.Stats.GetValue(EUnitStat.AttackSpeed));
			Assert.False(Get<bool>(caption, "isVisible"));
			Assert.False(cursor.IsVisible);
			Assert.False(tap.gameObject.activeSelf);
			Assert.Equal(EPlayState.Playing, LevelController.Instance.PlayState);
			Assert.Equal("Playing", game.Current.ToString());
			// First commit: only Hide and ForceHide turn statistics and the tutorial camera back.
			Assert.False((bool)game.Statistics.isEnabled);
			Assert.True(tc.TutorialCamera.enabled);
		}

		[Fact]
		public void ContinueButtonEndsTheTutorialAtOnceAndTurnsStatisticsBackOn() {
			Game game = PlayTutorialLevel();
			RunUntil(() => draw.IsPlaying);

			Click(Get<UIButton>(formTutorial, "continueButton"));

			Assert.False(draw.IsPlaying);
			Assert.True((bool)game.Statistics.isEnabled);
			Assert.False(tc.GetComponentInChildren<CircleCollider2D>().enabled);
			RunUntil(() => !formTutorial.IsVisible);
			Assert.True(formGame.IsInputEnabled);
			Assert.True(tc.HasTutorial(LevelController.Instance.CurrentInfo, 0));
			Assert.False(tc.HasTutorial(LevelController.Instance.CurrentInfo, 1));
		}

		// ==== 40 Menu tutorials

		UIFormNarrator narrator;
		RectTransform reposition;

		UITutorialManager MenuScene(int energy, bool start = true) {
			PlayerPrefs.SetInt("Energy.Value", energy);
			Prefs.SetLevelUnlocked(0, 1, true);
			Prefs.SetLevelUnlocked(0, 2, true);
			Prefs.SetLevelPoints(0, 1, 100);
			DataStorage.Load();
			UITutorialManager manager = null;
			Scene(() => {
				Example.Prefabs.Register();
				new GameObject("Energy").AddComponent<Energy>();
				Component canvas = Example.MainScene.Canvas();
				reposition = Get<RectTransform>(Ui<UIFormBase>(canvas, "_ignoreOrderLookup", true), "repositionTransform");
				Ui<UIFormPlay>(canvas, "_isVisible", false);
				Ui<UIFormShopEnergy>(canvas, "_isVisible", false);
				Ui<UIFormEquipmentGift>(canvas, "_isVisible", false);
				narrator = Ui<UIFormNarrator>(canvas, "_isVisible", false);
				Ui<UICharacter>(canvas);
				manager = Ui<UITutorialManager>(null);
				Ui<UITurorialLevelOpener>(manager);
				Ui<UITutorialShortEnergy>(manager);
				Ui<UITutorialWeaponSelection>(manager);
			}, start);
			return manager;
		}

		static T Form<T>() where T : UIForm {
			return UIManager.Instance.GetForm<T>();
		}

		[Fact]
		public void MenuTutorialsOpenThePlayFormThenTheEnergyShopThenTheWeaponGiftOnce() {
			MenuScene(0);
			Transform canvas = narrator.transform.parent;

			RunUntil(() => Form<UIFormPlay>().IsVisible);
			Assert.Equal("3", Get<Text>(Form<UIFormPlay>(), "levelNumber").text);

			RunUntil(() => narrator.IsVisible);
			Assert.True(Form<UIFormShopEnergy>().IsVisible);
			Assert.Same(reposition.parent, narrator.transform.parent);
			Assert.Equal(reposition.GetSiblingIndex() + 1, narrator.transform.GetSiblingIndex());
			Click(Get<UIButton>(narrator, "closeButton"));
			EngineHost.Step();
			Assert.Same(canvas, narrator.transform.parent);
			Assert.Equal(4, narrator.transform.GetSiblingIndex());

			RunUntil(() => narrator.IsVisible);
			Click(Get<UIButton>(narrator, "closeButton"));
			UIFormEquipmentGift gift = Form<UIFormEquipmentGift>();
			RunUntil(() => gift.IsVisible);
			UIEquipment[] cards = { Get<UIEquipment>(gift, "equipmentItem0"), Get<UIEquipment>(gift, "equipmentItem1"), Get<UIEquipment>(gift, "equipmentItem2") };
			Assert.Equal(new[] { 1, 2, 3 }, Array.ConvertAll(cards, c => c.Equipment.Id));
			Assert.False(Prefs.GetHasShownEquipmentGift());
			Click(Get<UIButton>(cards[1], "button"));
			Assert.True(DataStorage.Equipment.Get(2).IsUnlocked);
			RunUntil(() => narrator.IsVisible);
			Click(Get<UIButton>(narrator, "closeButton"));
			RunUntil(() => !UITutorialManager.Instance.IsPlaying());
			Assert.True(Prefs.GetHasShownEquipmentGift());
			Assert.False(UITutorialManager.Instance.GetComponentInChildren<UITutorialWeaponSelection>().Play());
		}

		[Theory]
		[InlineData("energy left", true, false, true)]
		[InlineData("free refills used", true, false, true)]
		[InlineData("level 2 locked", false, true, false)]  // last unlocked (0,1): played, before the gift level
		[InlineData("gifts unlocked", true, true, false)]
		public void MenuTutorialsRefuseWhenTheirConditionsFail(string change, bool opens, bool refills, bool gifts) {
			if (change == "free refills used") Prefs.SetFreeEnergyCount(1);
			UITutorialManager manager = MenuScene(change == "energy left" ? 1 : 0, false);
			if (change == "level 2 locked") Prefs.SetLevelUnlocked(0, 2, false);
			if (change == "gifts unlocked") foreach (int id in new[] { 1, 2, 3 }) Prefs.SetEquipmentUnlocked(id, true);
			DataStorage.Load();

			// Not started: the manager plays none of them, so each is asked alone.
			Assert.Equal(opens, manager.GetComponentInChildren<UITurorialLevelOpener>().Play());
			Assert.Equal(refills, manager.GetComponentInChildren<UITutorialShortEnergy>().Play());
			Assert.Equal(gifts, manager.GetComponentInChildren<UITutorialWeaponSelection>().Play());
		}
	}
}
