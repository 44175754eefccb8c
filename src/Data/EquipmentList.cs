/*
 * Serializable collection of all equipment, with lookups by id, by position, and by type. Type
 * lookups can leave out items that are neither buyable nor unlocked. The indexes returned are
 * positions in that filtered list, either in stored order or reordered by shop sorting order.
 */
using System.Collections;

namespace Data {
	[System.Serializable]
	public class EquipmentList {
		[UnityEngine.SerializeField]
		private Equipment[] _equipment = new Equipment[0];
		
		public Equipment[] Equipment {
			get { return _equipment; }
		}
		
		public int Count {
			get { return _equipment.Length; }
		}
		
		// ================================================================================
		// PUBLIC METHODS
		// --------------------------------------------------------------------------------
		public void LoadPrefsData() {
			for (int i = 0; i < _equipment.Length; i++) {
				_equipment[i].LoadPrefsData();
			}
		}
		
		/// <summary>
		/// Linear search that returns the first item with a matching Id, or null.
		/// </summary>
		public Equipment Get(int id) {
			for (int i = 0; i < _equipment.Length; i++) {
				var equipment = _equipment[i];
				if (equipment.Id.Equals(id)) {
					return equipment;
				}
			}
			return null;
		}
		
		public Equipment GetAt(int index) {
			// Returns null for an index at or past Count.
			return (index < Count) ? _equipment[index] : null;
		}
		
		public Equipment[] GetArray(EEquipmentType type, bool ignoreUnearnable = false) {
			var equipment = new ArrayList();
			for (int i = 0; i < _equipment.Length; i++) {
				var equip = _equipment[i];
				if (equip.Type == type) {
					// With ignoreUnearnable false, every item of the type is kept; with true, only
					// buyable or unlocked ones are kept.
					if (!ignoreUnearnable || equip.IsBuyable || equip.IsUnlocked) {
						equipment.Add(equip);
					}
				}
			}
			return (Equipment[]) equipment.ToArray(typeof(Equipment));
		}
		
		public int GetIndex(EEquipmentType type, int id, bool ignoreUnearnable = false) {
			var equipment = GetArray(type, ignoreUnearnable);
			for (int i = 0; i < equipment.Length; i += 1) {
				if (equipment[i].Id == id) {
					return i;
				}
			}
			return -1;
		}

		public int GetSortedIndex(EEquipmentType type, int id, bool ignoreUnearnable = false) {
			var equipment = GetArray(type, ignoreUnearnable);
			// Example: shop orders 3, 1, 2 for items A, B, C sort to B, C, A, so A's index is 2;
			// Array.Sort is not stable, so items with equal orders may land in either order.
			System.Array.Sort<Equipment>(equipment, delegate(Equipment e0, Equipment e1) {
				return e0.ShopSortingOrder.CompareTo(e1.ShopSortingOrder);
			});

			for (int i = 0; i < equipment.Length; i += 1) {
				if (equipment[i].Id == id) {
					return i;
				}
			}
			return -1;
		}
	}
}
