namespace Data {
	/// <summary>
	/// Wave patterns the endless mode picks from; its collections go from the easiest to the hardest.
	/// </summary>
	[System.Serializable]
	public class PatternCollection {
		[UnityEngine.SerializeField]
		private WaveObjectLayer[] _patterns = new WaveObjectLayer[0];
		
		public PatternCollection() {
		}
		
		public WaveObjectLayer[] Patterns {
			get { return _patterns; }
		}
	}
}
