namespace Data {
	/// <summary>
	/// The backdrop of a level, loaded from Data/Environment/Environment&lt;id&gt;.
	/// </summary>
	[System.Serializable]
	public class Environment : AData {
		[UnityEngine.SerializeField]
		private int _assetId = -1;
		
		public Environment() {
		}
		
		public int AssetId {
			get { return _assetId; }
		}
	}
}
