namespace Data {
	/// <summary>
	/// A prefab that AssetLoader loads from Resources by its path.
	/// </summary>
	[System.Serializable]
	public class Asset : AData {
		[UnityEngine.SerializeField]
		private string _path = string.Empty;
		
		public string Path {
			get { return _path; }
		}
	}
}
