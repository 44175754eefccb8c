/*
 * Consumable backed by a spawned PowerAsset. Setup instantiates the asset chosen by _assetId under
 * the loader's transform and waits for its setup coroutine. PostSetup runs the asset's second
 * setup phase, Apply activates it, Restart resets it and Clear detaches it. onStateChanged goes
 * true on the parameterless Apply and false on Clear, on Restart and when the asset raises
 * onCompleted. IsLoading stays true while either setup coroutine is running.
 */
using System.Collections;
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class ConsumablePower : Consumable
    {
        [SerializeField, Header("Element"), PANote("Fields: Count, Time")]
        private EElementType _elementType;

        [SerializeField, Header("Shake")]
        protected bool _hasScreenShake = false;

        /// <summary>
        /// Null until Setup runs, and set back to null by Clear. Setup must therefore run again
        /// before Apply or PostSetup can do anything.
        /// </summary>
        private PowerAsset powerAsset;

        [SerializeField, Header("Cloud")]
        private Color _cloudColor = Color.white;

        [SerializeField, Header("Weapon")]
        private EElementType _weaponElementType = EElementType.Lightning;

        [SerializeField, Header("Assets")]
        private int _assetId = -1;

        [SerializeField]
        protected float _shakeModifier = 0.5f;

        [SerializeField]
        protected float duration = .5f;

        [SerializeField] protected Vector2 direction = new Vector2();

        public ConsumablePower() : base()
        {
        }

        public EElementType ElementType
        {
            get { return _elementType; }
        }

        public Color CloudColor
        {
            get { return _cloudColor; }
        }

        public EElementType WeaponElementType
        {
            get { return _weaponElementType; }
        }

        public int AssetId
        {
            get { return _assetId; }
        }

        public bool ShouldShake
        {
            get { return _hasScreenShake; }
        }

        public float AdditionalModifier
        {
            get { return _shakeModifier; }
        }

        public float Duration
        {
            get { return duration; }
        }

        public Vector2 Direction
        {
            get { return direction; }
        }

        public override void Apply()
        {
            base.Apply();

            // Uses Unity's object truth test, which is false for both null and destroyed objects.
            if (powerAsset)
                powerAsset.Activate();
        }

        /// <summary>
        /// This overload does not call the base Apply, so onStateChanged is not raised when
        /// targeting a controller.
        /// </summary>
        public void Apply(UnitController controller)
        {
            if (powerAsset != null)
                powerAsset.ActivateOnTarget(controller);
        }

        public override IEnumerator Setup(ConsumableLoader loader)
        {
            IsLoading = true;

            Asset asset = DataStorage.Assets.Get(_assetId);
            Object assetObj = AssetLoader.Get(asset);
            GameObject obj = (GameObject)Object.Instantiate(assetObj);

            // Copies the source name so the instance does not carry the "(Clone)" suffix that
            // Instantiate appends.
            obj.name = assetObj.name;
            obj.transform.parent = loader.transform;
            // Parenting first and then zeroing the local position and rotation places the instance
            // exactly at the loader's origin.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;

            powerAsset = obj.GetComponent<PowerAsset>();
            // Clear removes this subscription before dropping the reference.
            powerAsset.onCompleted += OnPowerCompleted;

            // The loader runs the asset's coroutine; IsLoading is cleared only after that
            // coroutine finishes.
            yield return loader.StartCoroutine(powerAsset.Setup(this, GetSkillLevel()));
            IsLoading = false;
        }

        public override IEnumerator PostSetup(ConsumableLoader loader)
        {
            // Skipped when Setup never ran or Clear has already dropped the asset.
            if (powerAsset == null)
                yield break;

            IsLoading = true;

            yield return loader.StartCoroutine(powerAsset.PostSetup());
            IsLoading = false;
        }

        public override void Restart()
        {
            base.Restart();

            if (powerAsset != null)
                powerAsset.Reset();
        }

        public override void Clear()
        {
            base.Clear();

            // Unsubscribing means a completion raised later by the detached instance no longer
            // reaches this consumable's onStateChanged.
            if (powerAsset != null)
                powerAsset.onCompleted -= OnPowerCompleted;

            powerAsset = null;
        }

        private void OnPowerCompleted()
        {
            if (onStateChanged != null)
                onStateChanged(false);
        }
    }
}
