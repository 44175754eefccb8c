namespace Data {
	/// <summary>
	/// A reward video: the placement it is shown at and the content it grants.
	/// </summary>
	[System.Serializable]
	public class RewardVideo {
		[UnityEngine.SerializeField]
		private RewardVideoPlacement _placement = new RewardVideoPlacement();
		public ProductContent content = new ProductContent();
		
		public RewardVideo() {
		}
		
		public RewardVideoPlacement Placement {
			get { return _placement; }
		}
	}
}
