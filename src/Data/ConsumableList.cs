/*
 * Wraps the serialized consumable array. It provides lookups by id and by position, filtering by
 * enabled and unlocked state, and random selection without repeats. It also forwards LoadPrefsData
 * to every entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class ConsumableList
    {
        [SerializeField]
        private Consumable[] _consumables = new Consumable[0];

        public ConsumableList()
        {
        }

        public Consumable[] Consumables
        {
            get { return _consumables; }
        }

        public int Count
        {
            get { return _consumables.Length; }
        }

        public void LoadPrefsData()
        {
            for (int i = 0; i < _consumables.Length; i++)
                _consumables[i].LoadPrefsData();
        }

        /// <summary>
        /// Linear search by Id. The first match wins, and null means no entry has that id.
        /// </summary>
        public Consumable Get(int id)
        {
            for (int i = 0; i < _consumables.Length; i++)
            {
                Consumable consumable = _consumables[i];

                if (consumable.Id == id)
                    return consumable;
            }

            return null;
        }

        public Consumable GetAt(int index)
        {
            // Out-of-range positions give null instead of throwing.
            if (index < 0 || index >= _consumables.Length)
                return null;

            return _consumables[index];
        }

        /// <summary>
        /// Returns up to count available consumables in shuffled order.
        /// </summary>
        public Consumable[] GetRandom(int count)
        {
            // Create copy
            List<Consumable> copy = new List<Consumable>(GetAvailable());
            // GetAvailable runs with its default, so disabled entries are left out but locked ones
            // are included. count must not be negative, because List rejects a negative capacity.
            List<Consumable> result = new List<Consumable>(count);

            // Shuffle the result
            while (copy.Count > 0 && result.Count < count)
            {
                // The integer overload of Random.Range excludes its upper bound, so the index
                // stays between 0 and copy.Count - 1.
                int index = Random.Range(0, copy.Count);

                // Each pick is removed from copy, so no entry repeats. With 5 available and count
                // 3 the result holds 3 distinct entries; with count 8 it stops at 5.
                result.Add(copy[index]);
                copy.RemoveAt(index);
            }

            return result.ToArray();
        }

        public Consumable[] GetAvailable(bool includeLocked = true)
        {
            List<Consumable> consumables = new List<Consumable>();

            for (int i = 0; i < _consumables.Length; i++)
            {
                Consumable data = _consumables[i];

                if (data.IsEnabled)
                {
                    // IsUnlocked is evaluated before includeLocked, so it runs for every enabled
                    // entry even when locked ones are wanted. As a side effect it can latch and
                    // persist an unlock.
                    if (data.IsUnlocked() || includeLocked)
                        consumables.Add(data);
                }
            }

            return consumables.ToArray();
        }
    }
}
