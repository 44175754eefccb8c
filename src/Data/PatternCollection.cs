namespace Data {
	/// <summary>
	/// Wave patterns the endless mode picks from.
	/// </summary>
	[System.Serializable]
	public class PatternCollection {
		[UnityEngine.SerializeField]
		private WaveObjectLayer[] _patterns = new WaveObjectLayer[0];
		
		public PatternCollection() {
		}
	}
}
