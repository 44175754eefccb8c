/*
 * Throwable weapon data adding a return-to-sender flag, an optional effect asset, and throw
 * tuning: snap distance to the sender, throw distance and rotation speed.
 */
namespace Data {
	[System.Serializable]
	public class EquipmentThrowableWeapon : EquipmentWeapon {
		/// <summary>
		/// Exposed as the ReturnToSender property; this is separate from the Weapon.ReturnToSender
		/// method called by ConsumableRecall.
		/// </summary>
		[UnityEngine.SerializeField]
		protected bool _returnToSender;
		[UnityEngine.SerializeField, PAAsset]
		[UnityEngine.HeaderAttribute("Effect")]
		protected bool _hasEffect;
		[UnityEngine.SerializeField]
		protected int _effectAssetId;
		[UnityEngine.HeaderAttribute("Throwable")]
		[UnityEngine.SerializeField]
		protected float _snapDistanceToSender = 0.3f;
		[UnityEngine.SerializeField]
		protected float _throwDistance = 30f;
		[UnityEngine.SerializeField]
		protected float _rotationSpeed = 1080f;

		public float SnapDistanceToSender { get { return _snapDistanceToSender; } }
		
		public float ThrowDistance { get { return _throwDistance; } }
		
		public bool ReturnToSender {
			get { return _returnToSender; }
		}
		
		public float RotationSpeed {
			get { return _rotationSpeed; }
		}
		
		public bool HasEffect {
			get { return _hasEffect; }
		}
		
		public int EffectAssetId {
			get { return _effectAssetId; }
		}
	}
}
