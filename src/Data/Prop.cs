namespace Data {
	/// <summary>
	/// A decoration placed in a level: the asset it shows and where.
	/// </summary>
	[System.Serializable]
	public class Prop : AData {
		[UnityEngine.SerializeField]
		private int _assetId = -1;
		[UnityEngine.SerializeField]
		private UnityEngine.Vector3 _position = UnityEngine.Vector3.zero;
		
		public int AssetId {
			get { return _assetId; }
		}
		
		public UnityEngine.Vector3 Position {
			get { return _position; }
		}
	}
}
