/*
 * Base data for a consumable item. It holds inspector-set text, price, an unlock threshold,
 * per-upgrade levels and keyed numeric fields. Player state lives in Prefs under the inherited
 * _id: the unlock flag, the skill level and the inventory count. Subclasses override Apply, Setup,
 * PostSetup, Clear and Restart. The base versions only raise onStateChanged (true on Apply, false
 * on Clear and Restart) or yield once. Inventory changes go through SetItems, which stores the
 * count and then notifies onInventoryCountChanged.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class Consumable : AData
    {
        /// <summary>
        /// One upgrade tier. GetUpgradeTitle, GetUpgradeDescription and GetUpgradePrice pick a tier
        /// by its position in _descriptions.
        /// </summary>
        [System.Serializable]
        public class Level
        {
            [SerializeField, PALocalization, Header("Description")]
            protected string _title = string.Empty;
            [SerializeField, PALocalization]
            protected string _description = string.Empty;
            [SerializeField, Header("Pricing")]
            protected Price _price = new Price();

            public Level()
            {
            }

            public string Title
            {
                get { return _title; }
            }

            public string Description
            {
                get { return _description; }
            }

            public Price Price
            {
                get { return _price; }
            }
        }

        /// <summary>
        /// A named list of numbers indexed by level. GetFieldValue finds a Field by its key and
        /// then reads a value at an index.
        /// </summary>
        [System.Serializable]
        public class Field
        {
            [SerializeField]
            private string _key = string.Empty;
            [SerializeField]
            private float[] _values = new float[0];

            public Field()
            {
            }

            public string Key
            {
                get { return _key; }
            }

            public float[] Values
            {
                get { return _values; }
            }

            /// <summary>
            /// Falls back to 1 when the index is past the end: with values 5 and 10, index 1 gives
            /// 10 and index 2 gives 1. Callers are expected to pass a non-negative index.
            /// </summary>
            public float GetValue(int index)
            {
                if (index < _values.Length)
                    return _values[index];
                
                return 1f;
            }
        }
        
        /// <summary>
        /// onInventoryCountChanged receives the new count. In the base class, onStateChanged
        /// receives true from Apply and false from Clear or Restart.
        /// </summary>
        public Action<int> onInventoryCountChanged;
        public Action<bool> onStateChanged;

        [SerializeField, Header("Enabled")]
        protected bool _isEnabled = true;

        /// <summary>
        /// Starts true, with both threshold ids at -1. IsUnlocked only ever sets it to true, while
        /// LoadPrefsData replaces it with the value read back from Prefs.
        /// </summary>
        [SerializeField, Header("Lock")]
        protected bool _isUnlocked = true;
        [SerializeField]
        protected int _unlockedAtWorldId = -1;
        [SerializeField]
        protected int _unlockedAtLevelId = -1;

        [SerializeField, PALocalization, Header("Description")]
        protected string _name = string.Empty;
        [SerializeField, PALocalization]
        protected string _description = string.Empty;

        [SerializeField, Header("Price")]
        protected Price _price = new Price();

        [SerializeField, Header("Upgrades")]
        protected Level[] _descriptions = new Level[0];

        [SerializeField, Header("Field Values")]
        protected Field[] _fields = new Field[0];

        [SerializeField, Header("Analytics")]
        protected string _analyticsName = string.Empty;

        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        public int UnlockedAtWorldId
        {
            get { return _unlockedAtWorldId; }
        }

        public int UnlockedAtLevelId
        {
            get { return _unlockedAtLevelId; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        public Price Price
        {
            get { return _price; }
        }

        public Level[] Descriptions
        {
            get { return _descriptions; }
        }

        public Field[] Fields
        {
            get { return _fields; }
        }

        public string AnalyticsName
        {
            get { return _analyticsName; }
        }

        /// <summary>
        /// Subclasses set this while their setup coroutines run; the base class never sets it.
        /// </summary>
        public bool IsLoading
        {
            get;
            protected set;
        }

        public virtual void Apply()
        {
            if (onStateChanged != null)
                onStateChanged(true);
        }

        /// <summary>
        /// The base versions yield once and do nothing, so subclasses that load no assets need not
        /// override them.
        /// </summary>
        public virtual IEnumerator Setup(ConsumableLoader loader)
        {
            yield return null;
        }

        public virtual IEnumerator PostSetup(ConsumableLoader loader)
        {
            yield return null;
        }

        public virtual void Clear()
        {
            if (onStateChanged != null)
                onStateChanged(false);
        }

        public virtual void Restart()
        {
            if (onStateChanged != null)
                onStateChanged(false);
        }

        /// <summary>
        /// The threshold compares the world first, then the level within that world. With a
        /// threshold of world 1, level 3: world 1 level 2 fails, world 1 level 3 passes, and world
        /// 2 level 0 passes. A pass is stored in Prefs, and the stored flag is then read back with
        /// the current value passed as the second argument.
        /// </summary>
        public virtual void LoadPrefsData()
        {
            LevelInfo info = DataStorage.Worlds.GetLastUnlocked();

            if (info.WorldId > _unlockedAtWorldId || 
                (info.WorldId == _unlockedAtWorldId && info.Id >= _unlockedAtLevelId))
            {
                _isUnlocked = true;
                Prefs.SetConsumableUnlocked(_id);
            }

            _isUnlocked = Prefs.GetConsumableUnlocked(_id, _isUnlocked);
        }

        public bool IsUnlocked()
        {
            // Once the flag is true, it is returned without touching DataStorage or Prefs.
            if (_isUnlocked)
                return true;

            LevelInfo info = DataStorage.Worlds.GetLastUnlocked();

            // Same world-then-level test as LoadPrefsData. A pass latches the flag and persists
            // it, so later calls take the early return.
            if (info.WorldId > _unlockedAtWorldId ||
                (info.WorldId == _unlockedAtWorldId && info.Id >= _unlockedAtLevelId))
            {
                _isUnlocked = true;
                Prefs.SetConsumableUnlocked(_id);
            }

            return _isUnlocked;
        }

        public string GetUpgradeTitle(int index)
        {
            // An index past the end gives an empty string here and in GetUpgradeDescription, and a
            // new Price in GetUpgradePrice, instead of throwing.
            if (index < _descriptions.Length)
                return _descriptions[index].Title;

            return string.Empty;
        }

        public string GetUpgradeDescription(int index)
        {
            if (index < _descriptions.Length)
                return _descriptions[index].Description;

            return string.Empty;
        }

        public Price GetUpgradePrice(int index)
        {
            if (index < _descriptions.Length)
                return _descriptions[index].Price;

            return new Price();
        }

        public float GetFieldValue(string key, int index)
        {
            // The first field with a matching key wins. A missing key returns 1, the same value
            // Field.GetValue gives for an index past the end, so the result alone cannot tell the
            // two cases apart.
            for (int i = 0; i < _fields.Length; i++)
            {
                Field field = _fields[i];

                if (field.Key.Equals(key))
                    return field.GetValue(index);
            }

            return 1f;
        }

        /// <summary>
        /// The skill level and inventory count are both kept in Prefs under _id, not in the
        /// serialized data.
        /// </summary>
        public int GetSkillLevel()
        {
            return Prefs.GetSkillPoint(_id);
        }

        public void SetSkillLevel(int level)
        {
            Prefs.SetSkillPoint(_id, level);
        }

        public int GetItems()
        {
            return Prefs.GetInventoryItem(_id);
        }

        public bool UseItem()
        {
            int count = GetItems();

            // An empty inventory returns false and leaves Prefs untouched.
            if (count == 0)
                return false;

            --count;
            SetItems(count);
            
            if (onInventoryCountChanged != null)
                onInventoryCountChanged(count);

            return true;
        }

        public void AddItems(int count)
        {
            // There is no bounds check, so a negative count lowers the stored total.
            SetItems(GetItems() + count);
        }

        public void SetItems(int count)
        {
            Prefs.SetInventoryItems(_id, count);

            if (onInventoryCountChanged != null)
                onInventoryCountChanged(count);
        }
    }
}
