using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace GameTests {
	/// <summary>
	/// Objectives and achievements while level 0-1 (points 150, 400, 700; 5 kills) is played out from
	/// the example's Game scene: notifications once, kills counted, achievements completed from play.
	/// </summary>
	public class ObjectiveTests : MainSceneTest {
		/// <summary>From the title, level 0-1 is played out until its end screen shows (1050 points, 6 kills).</summary>
		static Data.LevelInfo FinishLevel1() {
			Start(1, 1);
			Session.FinishLevel();
			return LevelController.Instance.CurrentInfo;
		}

		[Fact]
		public void EachObjectiveIsNotifiedOnceWithItsStars() {
			FinishLevel1();
			UIObjectiveNotification[] notes = Session.Form<UIFormObjectiveNotify>().GetComponentsInChildren<UIObjectiveNotification>(true);
			Assert.Equal(4, notes.Length); // the ones made at load: no objective was shown twice
			Assert.Equal(new[] { "1 150", "2 400", "3 700" }, notes.Where(n => n.IsPointNotification)
				.Select(n => Get<GameObject[]>(n, "stars").Count(s => s.activeSelf) + " " + Get<UnityEngine.UI.Text>(n, "valueText").text).OrderBy(s => s));
		}

		[Fact]
		public void KillsFulfilTheKillObjective() {
			Data.LevelInfo info = FinishLevel1();
			Assert.Equal(6, Game.Instance.Statistics.kills);
			Assert.True(info.Objectives[3].IsFulfilled());
		}

		[Fact]
		public void WinningCompletesAchievementsOnceWithToastAndGameServices() {
			foreach (int l in new[] { 0, 2, 3 }) { Prefs.SetLevelStars(0, l, 3); } // the world's other stars
			FinishLevel1();
			UIFormAchievementNotification toast = Session.Form<UIFormAchievementNotification>();
			Assert.Equal("First victory / Win your first level.", Get<UnityEngine.UI.Text>(toast, "titleText").text + " / " + Get<UnityEngine.UI.Text>(toast, "descriptionText").text);
			Session.Run(1.1f);
			Assert.Equal("Star collector", Get<UnityEngine.UI.Text>(toast, "titleText").text);
			Assert.Equal(new[] { "UnlockAchievement(0)", "UnlockAchievement(1)" }, GameServices.Calls.Where(c => c.StartsWith("Unlock")));
			Assert.True(Prefs.GetAchievementCompleted(0) && Prefs.GetAchievementCompleted(1));
		}
	}
}
