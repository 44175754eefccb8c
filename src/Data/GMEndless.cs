/*
 * Endless game-mode settings: the number of individual patterns, the wave count until the hardest
 * difficulty, the pattern collections used for generation, and whether layer types are used.
 */
namespace Data {
	[System.Serializable]
	public class GMEndless : GameMode {
		[UnityEngine.SerializeField]
		private int _amountOfIndividualPatterns;
		[UnityEngine.HeaderAttribute("Difficulty")]
		[UnityEngine.SerializeField]
		private int _wavesUntilHardestDifficulty;
		[UnityEngine.HeaderAttribute("Generation")]
		[UnityEngine.SerializeField]
		private PatternCollection[] _patterns = new PatternCollection[0];
		[UnityEngine.SerializeField]
		private bool _useLayerTypes = true;

		public PatternCollection[] Patterns {
			get { return _patterns; }
		}
		
		public int AmountOfIndividualPatterns {
			get { return _amountOfIndividualPatterns; }
		}
		
		public bool UseLayerTypes {
			get { return _useLayerTypes; }
		}
		
		public int WavesUntilHardestDifficulty {
			get { return _wavesUntilHardestDifficulty; }
		}
	}
}
