/*
 * Base game-mode data holding only an asset id, -1 by default.
 */
namespace Data {
	[System.Serializable]
	public class GameMode {
		[UnityEngine.HeaderAttribute("Asset")]
		[UnityEngine.SerializeField]
		protected int _assetId = -1;
		
		public int AssetId {
			get { return _assetId; }
		}
	}
}
