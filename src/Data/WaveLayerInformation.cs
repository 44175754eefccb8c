/*
 * Pairs the wave-level layer switches with a list of object-layer switch sets, each of which can
 * be found by id.
 */
namespace Data {
	[System.Serializable]
	public class WaveLayerInformation {
		[UnityEngine.SerializeField]
		private LayerInformation _information = new LayerInformation();
		[UnityEngine.SerializeField]
		private LayerInformation[] _objectLayers = new LayerInformation[0];
		
		public LayerInformation Information {
			get { return _information; }
		}
		
		public LayerInformation[] ObjectLayers {
			get { return _objectLayers; }
		}
		
		// Shortcut
		public LayerInformation.Information GetLayerInformation(int id) {
			// Returns null when no switch has the id.
			return _information.GetLayer(id);
		}
		
		public LayerInformation GetLayer(int id) {
			// Returns the first object-layer set with the id, or null.
			for (int i = 0; i < _objectLayers.Length; i += 1) {
				if (_objectLayers[i].Id == id) {
					return _objectLayers[i];
				}
			}
			
			return null;
		}
	}
}
