/*
 * Layer of WaveObject items, with a constructor that fills it directly.
 */
namespace Data {
	[System.Serializable]
	public class WaveObjectLayer : Layer<WaveObject> {
		public WaveObjectLayer() {
		}
		public WaveObjectLayer(WaveObject[] objects) : base(objects) {
		}
	}
}
