using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// The layout of a level, loaded from Data/Level/Level&lt;id&gt;: the wave layers its waves
	/// activate, the prop layers, the environment and the game mode. The lanes are the ones of the
	/// Configuration.
	/// </summary>
	[System.Serializable]
	public class Level : AData {
		[UnityEngine.SerializeField]
		private int _environmentId;
		[UnityEngine.HeaderAttribute("Waves")]
		[UnityEngine.SerializeField]
		private WaveObjectLayer[] _waveLayers = new WaveObjectLayer[0];
		[UnityEngine.HeaderAttribute("Props")]
		[UnityEngine.SerializeField]
		private PropLayer[] _propLayers = new PropLayer[0];
		[UnityEngine.HeaderAttribute("Game Mode")]
		[UnityEngine.SerializeField]
		private GameMode _gameMode;
		
		public Level() {
		}
		
		public int EnvironmentId {
			get { return _environmentId; }
		}
		
		public PropLayer[] PropLayers {
			get { return _propLayers; }
		}
		
		/// <summary>
		/// Null for a plain level.
		/// </summary>
		public GameMode GameMode {
			get { return _gameMode; }
		}
		
		public int LaneCount {
			get { return DataStorage.Configuration.LaneCount; }
		}
		
		public float LaneYDistance {
			get { return DataStorage.Configuration.LaneYDistance; }
		}
		
		public float LaneYStartPosition {
			get { return DataStorage.Configuration.LaneYStartPosition; }
		}
		
		/// <summary>
		/// The wave objects one wave activates, in the order of its layer information.
		/// </summary>
		public WaveObject[] GetWaveObjects(WaveLayerInformation wave) {
			return LayerUtility.GetActiveObjects<WaveObject>(_waveLayers, wave.Information);
		}
		
		/// <summary>
		/// The ids of the units the given waves spawn, each once, in order of first appearance.
		/// </summary>
		public int[] GetUniqueUnits(WaveLayerInformation[] waves) {
			var units = new List<int>();
			for (int i = 0; i < waves.Length; i++) {
				var objects = GetWaveObjects(waves[i]);
				for (int j = 0; j < objects.Length; j++) {
					int unitId = objects[j].UnitId;
					if (!units.Contains(unitId)) {
						units.Add(unitId);
					}
				}
			}
			return units.ToArray();
		}
	}
}
