/*
 * Serialized game-tuning settings, filled from inspector data and exposed through getter-only
 * properties. They cover the splash screen, starting player values, in-app products, energy,
 * notifications, revives, scoring, drops, daily chests, gifts, rating prompts, lane layout and
 * audio. Header attributes group the fields for the inspector, and PASubject or PAEquipment
 * attributes tag some of them. Field initializers only set the values a new instance starts with,
 * and deserialized data replaces them. A few methods search or index the product, revive-price and
 * gift arrays, and each handles a miss differently: TryGetProductAmount returns false,
 * GetRevivePrice clamps the index and GetGift returns null.
 */
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class Configuration
    {
		/// <summary>
		/// No initializer, so a new instance starts at 0 until serialized data sets a value. The
		/// same holds for the other uninitialized ints and floats below, such as the daily
		/// consumable drop chance and the login reward equipment id.
		/// </summary>
		[SerializeField]
		private int _defaultWeaponId;
		[SerializeField]
		private int _defaultOutfitId;

        [SerializeField, PASubject("Default"), Header("Splash")]
        private float _splashWaitTime = 2f;

        /// <summary>
        /// Created with new Price(), so DefaultStartCurrency does not return null on a fresh
        /// instance, although serialized data can still replace the object.
        /// </summary>
        [SerializeField, PASubject("Monetisation"), Header("Player")]
        private Price _defaultStartCurrency = new Price();

        /// <summary>
        /// Obsolete makes the compiler warn code that uses it, while SerializeField keeps the value
        /// in serialized data. The matching property is marked Obsolete as well, and _energyName
        /// below follows the same pattern.
        /// </summary>
        [System.Obsolete, SerializeField]
        private string _softCurrencyName = string.Empty;

        [SerializeField]
        private int _defaultPlayerLevel = 1;
        /// <summary>
        /// A new instance starts with four slots, but the serialized length is what
        /// TryGetProductAmount and GetProductIds walk. TryGetProductAmount calls Equals on each
        /// slot's id, so every slot it reaches before a match must hold a non-null id.
        /// </summary>
        [SerializeField, Header("IAP")]
        private ProductContent[] _productDescriptions = new ProductContent[4];

        [System.Obsolete, SerializeField, PASubject("Energy"), Header("Energy")]
        private string _energyName = string.Empty;
        [SerializeField]
        private Price _energyPrice = new Price();
        /// <summary>
        /// Defaults to 300, and DefaultEnergyCount and DefaultMaximumEnergyCount are both 5, so by
        /// default the starting count equals the maximum.
        /// </summary>
        [SerializeField]
        private int _energyRegenerationTime = 300;
        [SerializeField]
        private int _defaultEnergyCount = 5;
        [SerializeField]
        private int _defaultMaximumEnergyCount = 5;
        [SerializeField]
        private int _energyFreeCount = 1;

        /// <summary>
        /// The notification and shopkeeper ids below all default to -1. This class only stores them
        /// and gives -1 no meaning of its own.
        /// </summary>
        [SerializeField, PASubject("Default"), Header("Notifications")]
        private int _worldNotificationId = -1;
        [SerializeField]
        private int _levelNotificationId = -1;

        [SerializeField, Header("Shopkeeper")]
        private int _worldShopkeeperId = -1;
        [SerializeField]
        private int _levelShopkeeperId = -1;

        /// <summary>
        /// Defaults to -1. Like the id fields above, the value is stored without being interpreted
        /// here.
        /// </summary>
        [SerializeField, PASubject("Monetisation"), Header("Revive")]
        private int _rewardVideoLimit = -1;
		[SerializeField]
		private float _reviveTime = 5f;
        /// <summary>
        /// Five slots on a new instance. GetRevivePrice clamps its tier into this array, so the
        /// array needs at least one entry, and its last entry serves every tier at or past the end.
        /// </summary>
        [SerializeField]
        private Price[] _revivePrices = new Price[5];
        
        [SerializeField, PASubject("Game"), Header("World")]
        private int _maxStars = 3;
        [SerializeField]
        private int _defaultEnvironmentId;

        /// <summary>
        /// Created inline so GetBaseStatValue has a BaseStats instance to query on a fresh object.
        /// </summary>
        [SerializeField, Header("Unit"), PASubject("Game")]
        private BaseStats _unitBaseStats = new BaseStats();

        /// <summary>
        /// Point amounts for the different kill kinds, defaulting to 25, 200, 200, 200, 200, 150,
        /// 150, 100 and 10 in field order. This class does no arithmetic with them and only returns
        /// them.
        /// </summary>
        [SerializeField, Header("Points")]
        private int _pointIncreasePerExtraKill = 25;
        [SerializeField]
        private int _pointPowerKill = 200;
        [SerializeField]
        private int _pointExplosionKill = 200;
        [SerializeField]
        private int _pointBerzerkerKill = 200;
        [SerializeField]
        private int _pointTrapKill = 200;
        [SerializeField]
        private int _pointLongshot = 150;
        [SerializeField]
        private int _pointCloseEncounter = 150;
        [SerializeField]
        private int _pointPrecisionShot = 100;
        [SerializeField]
        private int _pointBash = 10;
        /// <summary>
        /// Three kill-count thresholds, each followed by its points field. The defaults are 3 with
        /// 100, 6 with 250 and 8 with 500.
        /// </summary>
        [SerializeField, Header("Points Multiplier")]
        private int _pointMultiKillCount = 3;
        [SerializeField]
        private int _pointMultiKillPoints = 100;
        [SerializeField]
        private int _pointMonsterKillCount = 6;
        [SerializeField]
        private int _pointMonsterKillPoints = 250;
        [SerializeField]
        private int _pointUltraKillCount = 8;
        [SerializeField]
        private int _pointUltraKillPoints = 500;

        /// <summary>
        /// Created inline so OptionDrop is not null on a fresh instance. The four drop distance and
        /// timing floats below default to 1.5, 0.1, 2 and 2.
        /// </summary>
        [SerializeField, Header("Drop")]
        private WaveOptionDrop _optionDrop = new WaveOptionDrop();
        [SerializeField]
        private float _itemDropDistance = 1.5f;
        [SerializeField]
        private float _itemDropDelay = 0.1f;
        [SerializeField]
        private float _itemDropTime = 2f;
        [SerializeField]
        private float _itemFinalDropTime = 2f;
        /// <summary>
        /// Negative default of -10. FlowerXPosition further down defaults to -11.
        /// </summary>
        [SerializeField]
        private float _trapXPosition = -10f;

        /// <summary>
        /// Daily chest settings: the unlock pair defaults to world 0 and level 4, the soft-currency
        /// amount to 250 and the consumable amount to 1.
        /// </summary>
        [SerializeField, PASubject("Monetisation"), Header("Daily Chest")]
        private int _dailyChestMinutes = 24;
        [SerializeField]
        private int _dailyUnlockWorldId;
        [SerializeField]
        private int _dailyUnlockLevelId = 4;
        [SerializeField]
        private int _dailySoftCurrency = 250;
        /// <summary>
        /// Capitalised differently from its neighbours; the DailyConsumableAmount property is the
        /// one that reads it.
        /// </summary>
        [SerializeField]
        private int _DailyConsumableAmount = 1;
        [SerializeField]
        private float _dailyConsumableDropChance;
        /// <summary>
        /// Empty rather than null on a fresh instance, as are the chest, gift and equipment-gift
        /// arrays below, so loops over them run zero times instead of throwing.
        /// </summary>
        [SerializeField]
        private DailyProduct[] _dailyContent = new DailyProduct[0];

        [SerializeField, Header("Map Chests")]
        private ProductContent[] _mapChestContents = new ProductContent[0];

        [SerializeField, Header("Map World Chests")]
        private ProductContent[] _mapWorldChestContents = new ProductContent[0];

        /// <summary>
        /// GetGift indexes this array with a byte id, so only the first 256 entries can be reached
        /// through that method.
        /// </summary>
        [Header("Gifts"), SerializeField]
        private DailyProduct[] _gifts = new DailyProduct[0];
        [SerializeField]
        private int _secondsBetweenGiftSend;
        [SerializeField, Header("Equipment Gift")]
        private int _equipmentGiftAtWorldId;
        [SerializeField]
        private int _equipmentGiftAtLevelId = 2;
        /// <summary>
        /// PAEquipment receives EEquipmentType.Weapon and false. The ids are plain ints, and
        /// nothing in this class looks them up.
        /// </summary>
        [SerializeField, PAEquipment(EEquipmentType.Weapon, false)]
        private int[] _equipmentGiftIds = new int[] { };

        /// <summary>
        /// The rating prompt is off by default. The remaining fields default to world 0, level 4,
        /// 30 minutes, and no prompt on level success.
        /// </summary>
        [SerializeField, PASubject("Default"), Header("Rate My App")]
        private bool _useRateMyApp = false;
        [SerializeField]
        private int _rateMyAppAfterWorldId = 0;
        [SerializeField]
        private int _rateMyAppAfterLevelId = 4;
        [SerializeField]
        private int _rateMyAppAskTimeInMinutes = 30;
        [SerializeField]
        private bool _rateMyAppOnLevelSucces = false;

        /// <summary>
        /// The throw and sample-removal thresholds default to 2, 2 and 10.
        /// </summary>
        [SerializeField, Header("Game"), PASubject("Game")]
        private float _minimumDistanceToThrowWeapon = 2f;
        [SerializeField]
        private float _minimumDistanceSampleRemoval = 2f;
        [SerializeField]
        private float _longThrowDistance = 10f;

        /// <summary>
        /// Lane layout defaults to 6 lanes, spacing of 1 on x and 2.2 on y, a starting y of 0 and
        /// an x length of 10. This class only stores these numbers and computes no lane positions
        /// from them.
        /// </summary>
        [SerializeField]
        private int _laneCount = 6;
        [SerializeField]
        private float _laneXDistance = 1f;
        [SerializeField]
        private float _laneYDistance = 2.2f;
        [SerializeField]
        private ELaneSpawnPosition _laneSpawnPosition = ELaneSpawnPosition.WorldPosition;
        [SerializeField]
        private float _laneYStartPosition = 0f;
        [SerializeField]
        private float _spawnMovementSpeed = 2f;
        [SerializeField]
        private float _laneXLength = 10f;

        /// <summary>
        /// The first-level values default to 10 and 8.
        /// </summary>
        [SerializeField]
        private float _firstLevelCoinDuration = 10f;
        [SerializeField]
        private float _firstLevelAutoPickUpTime = 8f;

        [SerializeField, Header("Flowers")]
        private float _flowerXPosition = -11f;
        [SerializeField]
        private float _flowerCloseEncounter = 2f;

        /// <summary>
        /// Both volumes default to 1.
        /// </summary>
        [SerializeField, PASubject("Default"), Header("Audio")]
        private float _defaultSfxVolume = 1f;
        [SerializeField]
        private float _defaultMusicVolume = 1f;
        [SerializeField, PASubject("Monetisation"), Header("Facebook login reward")]
        private int _loginRewardEquipmentId;
		[SerializeField, Header("Reward video ads")]
		private RewardVideo[] _rewardVideos = new RewardVideo[0];

		/// <summary>
		/// Parameterless constructor; field initializers still run before its empty body, so every
		/// default above applies to instances created in code.
		/// </summary>
		public Configuration()
		{
		}

		/// <summary>
		/// Every property from here to RewardVideos only returns its backing field. Arrays are
		/// handed out by reference, so writing into a returned array changes this configuration for
		/// every reader.
		/// </summary>
		public float SplashWaitTime
		{
			get { return _splashWaitTime; }
		}

        public Price DefaultStartCurrency
        {
            get { return _defaultStartCurrency; }
        }

        [System.Obsolete]
        public string SoftCurrencyName
        {
            get { return _softCurrencyName; }
        }

        public int DefaultPlayerLevel
        {
            get { return _defaultPlayerLevel; }
        }

		public int DefaultWeaponId
		{
			get { return _defaultWeaponId; }
		}

		public int DefaultOutfitId
		{
			get { return _defaultOutfitId; }
		}

		public ProductContent[] ProductDescriptions
        {
            get { return _productDescriptions; }
        }

        [System.Obsolete]
        public string EnergyName
        {
            get { return _energyName; }
        }

        public Price EnergyPrice
        {
            get { return _energyPrice; }
        }

        public int EnergyRegenerationTime
        {
            get { return _energyRegenerationTime; }
        }

        public int DefaultEnergyCount
        {
            get { return _defaultEnergyCount; }
        }

        public int DefaultMaximumEnergyCount
        {
            get { return _defaultMaximumEnergyCount; }
        }

        public int EnergyFreeCount
        {
            get { return _energyFreeCount; }
        }

        public int WorldNotificationId
        {
            get { return _worldNotificationId; }
        }

        public int LevelNotificationId
        {
            get { return _levelNotificationId; }
        }

        public int WorldShopkeeperId
        {
            get { return _worldShopkeeperId; }
        }

        public int LevelShopkeeperId
        {
            get { return _levelShopkeeperId; }
        }

        public int RewardVideoLimit
        {
            get { return _rewardVideoLimit; }
        }

		public float ReviveTime
		{
			get { return _reviveTime; }
		}

        public Price[] RevivePrices
        {
            get { return _revivePrices; }
        }

        public int MaxStars
        {
            get { return _maxStars; }
        }

        public int DefaultEnvironmentId
        {
            get { return _defaultEnvironmentId; }
        }

        public BaseStats UnitBaseStats
        {
            get { return _unitBaseStats; }
        }

        public int PointIncreasePerExtraKill
        {
            get { return _pointIncreasePerExtraKill; }
        }

        public int PointPowerKill
        {
            get { return _pointPowerKill; }
        }

        public int PointExplosionKill
        {
            get { return _pointExplosionKill; }
        }

        public int PointBerzerkerKill
        {
            get { return _pointBerzerkerKill; }
        }

        public int PointTrapKill
        {
            get { return _pointTrapKill; }
        }

        public int PointLongshot
        {
            get { return _pointLongshot; }
        }

        public int PointCloseEncounter
        {
            get { return _pointCloseEncounter; }
        }

        public int PointPrecisionShot
        {
            get { return _pointPrecisionShot; }
        }

        public int PointBash
        {
            get { return _pointBash; }
        }

        public int PointMultiKillCount
        {
            get { return _pointMultiKillCount; }
        }

        public int PointMultiKillPoints
        {
            get { return _pointMultiKillPoints; }
        }

        public int PointMonsterKillCount
        {
            get { return _pointMonsterKillCount; }
        }

        public int PointMonsterKillPoints
        {
            get { return _pointMonsterKillPoints; }
        }

        public int PointUltraKillCount
        {
            get { return _pointUltraKillCount; }
        }

        public int PointUltraKillPoints
        {
            get { return _pointUltraKillPoints; }
        }

        public WaveOptionDrop OptionDrop
        {
            get { return _optionDrop; }
        }

        public float ItemDropDistance
        {
            get { return _itemDropDistance; }
        }

        public float ItemDropDelay
        {
            get { return _itemDropDelay; }
        }

        public float ItemDropTime
        {
            get { return _itemDropTime; }
        }

        public float ItemFinalDropTime
        {
            get { return _itemFinalDropTime; }
        }

        public float TrapXPosition
        {
            get { return _trapXPosition; }
        }

        public int DailyChestMinutes
        {
            get { return _dailyChestMinutes; }
        }

		public int DailyUnlockWorldId
		{
			get { return _dailyUnlockWorldId; }
		}

        public int DailyUnlockLevelId
        {
            get { return _dailyUnlockLevelId; }
        }

        public int DailySoftCurrency
        {
            get { return _dailySoftCurrency; }
        }

        public int DailyConsumableAmount
        {
            get { return _DailyConsumableAmount; }
        }

        public float DailyConsumableDropChance
        {
            get { return _dailyConsumableDropChance; }
        }

        public DailyProduct[] DailyContent
        {
            get { return _dailyContent; }
        }

        public ProductContent[] MapChestContents
        {
            get { return _mapChestContents; }
        }

        public ProductContent[] MapWorldChestContents
        {
            get { return _mapWorldChestContents; }
        }

        public DailyProduct[] Gifts
        {
            get { return _gifts; }
        }

        public int SecondsBetweenGiftSend
        {
            get { return _secondsBetweenGiftSend; }
        }

        public int EquipmentGiftAtWorldId
        {
            get { return _equipmentGiftAtWorldId; }
        }

        public int EquipmentGiftAtLevelId
        {
            get { return _equipmentGiftAtLevelId; }
        }

        public int[] EquipmentGiftIds
        {
            get { return _equipmentGiftIds; }
        }

        public bool UseRateMyApp
        {
            get { return _useRateMyApp; }
        }

        public int RateMyAppAfterWorldId
        {
            get { return _rateMyAppAfterWorldId; }
        }

        public int RateMyAppAfterLevelId
        {
            get { return _rateMyAppAfterLevelId; }
        }

        public bool RateMyAppOnLevelSucces
        {
            get { return _rateMyAppOnLevelSucces; }
        }

        public int RateMyAppAskTimeInMinutes
        {
            get { return _rateMyAppAskTimeInMinutes; }
        }

        public float MinimumDistanceToThrowWeapon
        {
            get { return _minimumDistanceToThrowWeapon; }
        }

        public float MinimumDistanceSampleRemoval
        {
            get { return _minimumDistanceSampleRemoval; }
        }

        public float LongThrowDistance
        {
            get { return _longThrowDistance; }
        }

        public int LaneCount
        {
            get { return _laneCount; }
        }

        public float LaneXDistance
        {
            get { return _laneXDistance; }
        }

        public float LaneYDistance
        {
            get { return _laneYDistance; }
        }

        public ELaneSpawnPosition LaneSpawnPosition
        {
            get { return _laneSpawnPosition; }
        }

        public float LaneYStartPosition
        {
            get { return _laneYStartPosition; }
        }

        public float SpawnMovementSpeed
        {
            get { return _spawnMovementSpeed; }
        }

        public float LaneXLength
        {
            get { return _laneXLength; }
        }

        public float FirstLevelCoinDuration
        {
            get { return _firstLevelCoinDuration; }
        }

        public float FirstLevelAutoPickUpTime
        {
            get { return _firstLevelAutoPickUpTime; }
        }

        public float FlowerXPosition
        {
            get { return _flowerXPosition; }
        }

        public float FlowerCloseEncounter
        {
            get { return _flowerCloseEncounter; }
        }

        public float DefaultSfxVolume
        {
            get { return _defaultSfxVolume; }
        }

        public float DefaultMusicVolume
        {
            get { return _defaultMusicVolume; }
        }

        public int LoginRewardEquipmentId
        {
            get { return _loginRewardEquipmentId; }
        }

        public RewardVideo[] RewardVideos
        {
            get { return _rewardVideos; }
        }

		/// <summary>
		/// Forwards the requested stat to the BaseStats object in _unitBaseStats.
		/// </summary>
		public float GetBaseStatValue(EUnitStat stat) 
        {
            // The lookup lives in BaseStats; a stat with no entry returns 0.
            return _unitBaseStats.GetValue(stat);
        }

        /// <summary>
        /// Linear search over _productDescriptions using string.Equals, which is ordinal and
        /// case-sensitive. The first match wins: with ids a, b, b, a search for b returns the
        /// second slot and never reaches the third.
        /// </summary>
        public bool TryGetProductAmount(string id, out ProductContent content)
        {
            for (int i = 0; i < _productDescriptions.Length; i++)
            {
                ProductContent description = _productDescriptions[i];

                if (description.id.Equals(id))
                {
                    content = description;
                    return true;
                }
            }

            // On a miss, the out value is a newly constructed ProductContent rather than an array
            // entry, and the method reports false.
            content = new ProductContent();
            return false;
        }

        /// <summary>
        /// Builds a new array on each call, with the same order and length as _productDescriptions.
        /// Duplicate ids are kept.
        /// </summary>
        public string[] GetProductIds()
        {
            string[] ids = new string[_productDescriptions.Length];

            for (int i = 0; i < ids.Length; i++)
                ids[i] = _productDescriptions[i].id;

            return ids;
        }

        public Price GetRevivePrice(int tier)
        {
            // Mathf.Clamp keeps the index inside the array: with five prices, tier 7 gives index 4
            // and tier -2 gives index 0. With an empty array the upper bound becomes -1, so the
            // array needs at least one entry.
            int index = Mathf.Clamp(tier, 0, _revivePrices.Length - 1);
            return _revivePrices[index];
        }

        public DailyProduct GetGift(byte itemId)
        {
            // A byte cannot be negative, so only the upper bound is checked. With two gifts, id 1
            // returns the second gift and id 2 returns null.
            if (itemId < _gifts.Length)
                return _gifts[itemId];
            return null;
        }
	}
}
