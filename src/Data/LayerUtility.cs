/*
 * Helpers that match layers to LayerInformation switches by id. They check whether an id exists,
 * filter out the layers that are switched on, and flatten the objects of active layers into one
 * array. Flattening uses the first layer found for each id.
 */
using System.Collections.Generic;

namespace Data {
	public static class LayerUtility {
		public static bool Exists<T>(Layer<T>[] layers, int layerId) where T : AData {
			for (int i = 0; i < layers.Length; i += 1) {
				if (layers[i].Id == layerId) {
					return true;
				}
			}
			
			return false;
		}
		
		public static bool Exists(LayerInformation[] layers, int layerId) {
			for (int i = 0; i < layers.Length; i += 1) {
				if (layers[i].Id == layerId) {
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Keeps the order of the layers array, not the order of the information entries.
		/// </summary>
		public static Layer<T>[] GetAvailableLayers<T>(Layer<T>[] layers, LayerInformation information) where T : AData {
			var availableLayers = new List<Layer<T>>();
			
			for (int i = 0; i < layers.Length; i += 1) {
				var layer = layers[i];
				if (layer.IsUsable(information)) {
					availableLayers.Add(layer);
				}
			}
			
			return availableLayers.ToArray();
		}
		
		public static T[] GetActiveObjects<T>(Layer<T>[] layers, LayerInformation information) where T : AData {
			var waveObjects = new List<T>(64);
			
			// Iterates the information entries, so the output follows their order. An id listed as
			// active twice adds its objects twice, and ids with no matching layer are skipped.
			for (int i = 0; i < information.Layers.Length; i += 1) {
				var layerInformation = information.Layers[i];
				Layer<T> layer = null;
				if (layerInformation.IsActive && TryGet(layers, layerInformation.Id, out layer)) {
					waveObjects.AddRange(layer.Objects);
				}
			}
			
			return waveObjects.ToArray();
		}
		
		// ================================================================================
		// PRIVATE METHODS
		// --------------------------------------------------------------------------------
		private static bool TryGet<T>(Layer<T>[] layers, int layerId, out Layer<T> layer) where T : AData {
			// layer is assigned on each pass and reset to null on a miss, because an out parameter
			// must be assigned on every return path.
			for (int i = 0; i < layers.Length; i += 1) {
				layer = layers[i];
				if (layer.Id == layerId) {
					return true;
				}
			}
			
			layer = null;
			return false;
		}
	}
}
