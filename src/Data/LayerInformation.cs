/*
 * Set of per-layer on/off switches keyed by id, with lookup by id and replacement of the whole
 * set.
 */
namespace Data {
	[System.Serializable]
	public class LayerInformation : AData {
		[UnityEngine.SerializeField]
		private Information[] _layers = new Information[0];
		
		public Information[] Layers {
			get { return _layers; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		public Information GetLayer(int layerId) {
			for (int i = 0; i < _layers.Length; i += 1) {
				// The first entry with the id wins; the method returns null if there is none.
				if (_layers[i].Id == layerId) {
					return _layers[i];
				}
			}
			
			return null;
		}
		
		public void SetLayers(Information[] layers) {
			// Stores the given array itself, so later changes to that array show through here.
			_layers = layers;
		}
		
		[System.Serializable]
		public class Information : AData {
			[UnityEngine.SerializeField]
			private bool _active;
			
			public bool IsActive {
				get {
					return _active;
				}
				set {
					_active = value;
				}
			}
		}
	}
}
