/*
 * Named group of data objects with an id; the layer is usable only when a LayerInformation lists
 * that id as active.
 */
namespace Data {
	[System.Serializable]
	public class Layer<T> : AData where T : AData {
		[UnityEngine.SerializeField]
		protected string _name = string.Empty;
		[UnityEngine.SerializeField]
		protected T[] _objects = new T[0];

		public Layer() {
		}

		public Layer(T[] objects) {
			_objects = objects;
		}

		public string Name {
			get { return _name; }
		}

		public T[] Objects {
			get { return _objects; }
		}

		public int Count {
			get { return _objects.Length; }
		}

		public bool IsUsable(LayerInformation information) {
			// Returns true on the first active entry with this layer's id, and false when there is
			// none or the list is empty.
			for (int i = 0; i < information.Layers.Length; i++) {
				var info = information.Layers[i];
				if (info.IsActive && info.Id == _id) {
					return true;
				}
			}
			return false;
		}
	}
}
