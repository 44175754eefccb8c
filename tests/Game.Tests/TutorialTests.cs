using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Ui;

namespace GameTests {
	/// <summary>The in-level tutorial at its wave, and the menu tutorials (level opener, free energy, weapon gift).</summary>
	public class TutorialTests : EngineTest {
		static T Form<T>() where T : UIForm {
			return UIManager.Instance.GetForm<T>();
		}

		static void RunUntil(Func<bool> done) {
			Example.Session.RunUntil(done, 50f);
			Assert.True(done());
		}

		// ==== In-level tutorial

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
			Set(Get<object>(Get<TutorialText[]>(formTutorial, "texts")[0], "headline"), "visibleTime", 1f); // a headline with no transform, shown for 1 s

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
			tap.Show(); // shown again before any Hide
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
			Assert.True(player.Slots.GetAt(0).useAbilities && player.Slots.GetAt(1).useAbilities);
			Assert.False(Get<bool>(caption, "isVisible"));
			Assert.Equal(0f, Get<Transform>(caption, "transform").GetComponent<CanvasGroup>().alpha); // faded out by its modifier
			Assert.False(cursor.IsVisible);
			Assert.False(tap.gameObject.activeSelf);
			Vector3 tapAt = tap.transform.position;
			EngineHost.Run(0.3f);
			Assert.Equal(tapAt, tap.transform.position); // no bounce left running
			Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Exception"));
			Assert.Equal(EPlayState.Playing, LevelController.Instance.PlayState);
			Assert.Equal("Playing", game.Current.ToString());
			Assert.True(tc.TutorialCamera.enabled); // only Hide and ForceHide turn it off
			Example.Session.FinishLevel(); // points count once the game is handed back
			Assert.True(game.Statistics.Points.Value > 0);
		}

		[Fact]
		public void ContinueButtonEndsTheTutorialAtOnceAndTurnsStatisticsBackOn() {
			Game game = PlayTutorialLevel();
			FWeapon weapon = ((PlayerControls)game.GetPlayer(0).Controls).Weapon;
			RunUntil(() => weapon.State == FWeapon.EState.Aiming); // the hand is drawing

			Click(Get<UIButton>(formTutorial, "continueButton"));

			Assert.False(draw.IsPlaying);
			Assert.Equal(FWeapon.EState.None, weapon.State); // back in hand, so touches throw it again
			Assert.True((bool)game.Statistics.isEnabled);
			Assert.False(tc.GetComponentInChildren<CircleCollider2D>().enabled);
			RunUntil(() => !formTutorial.IsVisible);
			Assert.True(formGame.IsInputEnabled);
			Assert.True(tc.HasTutorial(LevelController.Instance.CurrentInfo, 0));
			Assert.False(tc.HasTutorial(LevelController.Instance.CurrentInfo, 1));
		}

	}

	/// <summary>The menu tutorials of the example's map (level opener, short and long free energy, weapon gift).</summary>
	public class MenuTutorialTests : MainSceneTest {
		static void RunUntil(Func<bool> done) {
			Assert.True(Example.Session.RunUntil(done, 50f));
		}

		/// <summary>Waits for the narrator to say the text, then taps its bubble.</summary>
		static void Narrator(string text) {
			UIFormNarrator narrator = Form<UIFormNarrator>();
			RunUntil(() => narrator.IsVisible);
			Assert.Equal(text, Get<Text>(narrator, "text").text);
			Click(Example.Session.Button(narrator, "Bubble"));
		}

		[Fact]
		public void MenuTutorialsOpenThePlayFormThenTheEnergyShopThenTheWeaponGiftOnce() {
			PlayerPrefs.SetInt("Energy.Value", 0);
			Prefs.SetHasShownMapIntroduction(true);
			Prefs.SetDateTime("DailyTreasureTime", DateTime.UtcNow, CPlayerPrefs.EPriority.Important);
			Progress(0, 2, false);
			Start();
			Transform narrator = Form<UIFormNarrator>().transform, bar = Form<UIFormBase>().transform;
			int index = narrator.GetSiblingIndex();

			RunUntil(() => Form<UIFormPlay>().IsVisible);
			Assert.Equal("3", Get<Text>(Form<UIFormPlay>(), "levelNumber").text);

			RunUntil(() => narrator.gameObject.activeSelf);
			Assert.True(Form<UIFormShopEnergy>().IsVisible);
			Assert.Equal(bar.GetSiblingIndex() + 1, narrator.GetSiblingIndex()); // just over the bar
			Localization.TryGet("NPC_ENERGY_FREE", out string free);
			Narrator(free);
			EngineHost.Step();
			Assert.Equal(index, narrator.GetSiblingIndex());
			Assert.Equal(5, Energy.Instance.Value); // the free refill, counted: the long narration is not needed
			Assert.Equal(1, Prefs.GetFreeEnergyCount());

			Localization.TryGet("NPC_FREEAXE1", out string start);
			Narrator(start);
			UIFormEquipmentGift gift = Form<UIFormEquipmentGift>();
			RunUntil(() => gift.IsVisible);
			UIEquipment[] cards = { Get<UIEquipment>(gift, "equipmentItem0"), Get<UIEquipment>(gift, "equipmentItem1"), Get<UIEquipment>(gift, "equipmentItem2") };
			Assert.Equal(new[] { 1, 2, 3 }, Array.ConvertAll(cards, c => c.Equipment.Id));
			Assert.Equal(900f, Get<RectTransform>(gift, "windowTransform").sizeDelta.x);
			Assert.False(Prefs.GetHasShownEquipmentGift());
			Click(Get<UIButton>(cards[1], "button"));
			Assert.True(DataStorage.Equipment.Get(2).IsUnlocked);
			Assert.Equal(2, Prefs.GetPlayerEquipment(0, EEquipmentType.Weapon));
			Localization.TryGet("NPC_FREEAXE2", out string end);
			Narrator(end);
			RunUntil(() => !UITutorialManager.Instance.IsPlaying());
			Assert.True(Prefs.GetHasShownEquipmentGift());
		}

		[Fact]
		public void MenuTutorialsRefuseWhenTheirConditionsFail() {
			Example.Session.Begin(); // the title: the map and its tutorials not started yet
			UITutorial[] t = Form<UIFormMap>().GetComponentsInChildren<UITutorial>(true); // opener, short, long, weapon
			Assert.False(t[1].Play() || t[2].Play()); // energy left
			Energy.Instance.AddEnergy(-5, false);
			Prefs.SetFreeEnergyCount(1);
			Assert.False(t[1].Play() || t[2].Play()); // the free refill used
			Assert.False(t[3].Play()); // the gift's level 0-2 still locked
			Progress(0, 2, true);
			Assert.False(t[0].Play()); // the last unlocked level played
			foreach (int id in new[] { 1, 2, 3 }) DataStorage.Equipment.Get(id).Unlock();
			Assert.False(t[3].Play()); // every gift unlocked
		}
	}
}
