using Example;
using UnityEngine;
using Xunit;

namespace GameTests {
	/// <summary>From the example's scenes: Facebook login on the highscore page, friend gifts held by the map, game services sign-in kept.</summary>
	public class SocialTests : ShopSupport {
		[Fact]
		public void LoginOnTheHighscorePageKeepsThePlayersIdAndRedrawsThePagesBoard() {
			Session.Begin();
			long me = Get<long>(FacebookLoginHandler.Instance, "playerId");
			WebBackendHandler.Instance.SetLevelPoints(0, 1, 42, "Ann", 900);
			WebBackendHandler.Instance.SetLevelPoints(0, 1, me, "Sven", 10);
			Session.PlayLevel(0, 1);
			Session.Countdown();
			Session.FinishLevel();
			Session.Highscore();
			UISubHighscore high = Form<UIFormEndGame>().GetComponentInChildren<UISubHighscore>();

			Tap(high, "Facebook"); // the pause screen, never shown, hears the fetch too
			EngineHost.Run(0.2f);
			// The server's row of the player (the id the login kept) is marked and keeps his better local score.
			Assert.StartsWith("  leaderboard: 1. You 1,050 (you), 2. Ann 900, 3. ", Report.Board(high));
			Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("Exception"));

			Tap(high, "Invite");
			Assert.Equal(new[] { "ShowAppInviteDialog()" }, Facebook.Calls);
		}

		[Fact]
		public void MapMakesAClaimTileForEachGiftHeldAndAClaimedGiftIsGone() {
			Quiet();
			Session.Begin();
			Friends.Instance.AddFriend(1001, "Ann");
			GiftReward.Instance.AddGift(1001, 1);
			GiftReward.Instance.AddGift(2002, 2); // a boost from a sender not among the friends
			Reload();
			var claim = Form<UIFormMap>().GetComponentInChildren<UIProductSocialGiftClaim>();
			var boost = Form<UIFormMap>().GetComponentsInChildren<UIProductSocialGiftClaim>()[1];
			Assert.Equal("A GIFT FROM ANN", TextOf(claim, "receivedGiftText"));
			Energy.AddEnergy(-2, false);

			Tap(claim, "Claim");
			EngineHost.Step();
			Assert.True(claim.IsClaimed);
			Assert.Equal(4, Energy.Value);
			EngineHost.Run(0.1f);
			Assert.True(claim == null);
			Assert.Contains("LogSocailGiftClaimed()", Analytics.Calls);
			boost.SetVisible(); // nothing in the game calls it: the test does
			Tap(boost, "Claim");
			EngineHost.Step();
			Assert.Equal(1, Prefs.GetInventoryItem(0));

			Reload();
			Assert.Null(Form<UIFormMap>().GetComponentInChildren<UIProductSocialGiftClaim>(true));
		}

		[Fact]
		public void GameServicesSignInIsKeptAndRepeatedSilentlyAtTheNextStart() {
			Quiet();
			Start();
			Tap(Form<UIFormMap>(), "Settings");
			var content = Form<UIFormSettings>().GetComponentInChildren<UIGameServicesContent>();
			Assert.Equal("Sign in", TextOf(content, "gameServiceText"));

			Tap(content, "Button");
			Assert.Equal(new[] { "Login()", "GetAchievements()", "GetAchievements()" }, GameServices.Calls); // settings and achievements each hold the content
			Assert.Equal("Achievements", TextOf(content, "gameServiceText"));
			Tap(content, "Button");
			Assert.Equal("ShowAchievements()", GameServices.Calls[3]);

			GameServices.Reset(); // the next start: signed out
			Reload();
			Assert.Equal(new[] { "Login()" }, GameServices.Calls); // at Awake, before it listens
			Assert.Equal("Achievements", TextOf(Find<UIGameServicesContent>("GameServices"), "gameServiceText"));
		}
	}
}
