namespace Data {
	[System.Serializable]
	public class AssetList {
		[UnityEngine.SerializeField]
		private Asset[] _assets = new Asset[0];
		
		public AssetList() {
		}
		
		/// <summary>
		/// Linear search by id; null when no asset has that id.
		/// </summary>
		public Asset Get(int id) {
			for (int i = 0; i < _assets.Length; i++) {
				if (_assets[i].Id == id) {
					return _assets[i];
				}
			}
			return null;
		}
	}
}
