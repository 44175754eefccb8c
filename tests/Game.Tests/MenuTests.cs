using UnityEngine.UI;
using Xunit;

namespace GameTests {
	/// <summary>The menus from the example's Main scene (the world's name: ScreenTests' pause screen).</summary>
	public class MenuTests : MainSceneTest {
		[Fact]
		public void RewardVideoTileOfTheEnergyShopShowsItsIncentive() {
			Start(); // the tile wakes after the language has loaded
			UIProductRewardVideo video = Form<UIFormShopEnergy>().GetComponentInChildren<UIProductRewardVideo>(true);
			Assert.Equal("Watch a video for a reward!", Get<Text>(video, "incentiveText").text);
		}
	}
}
