using Xunit;
namespace Game.Tests {
	public class SmokeTests : EngineTest {
		[Fact]
		public void DataLoads() {
			Assert.True(DataStorage.Worlds.GetLevelCount() > 0);
		}
	}
}
