/*
 * Weapon data extending Equipment with effect scale, damage, speed and size, plus a flag for
 * whether unit abilities are allowed.
 */
namespace Data {
	[System.Serializable]
	public class EquipmentWeapon : Equipment {
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("Effect Scale")]
		protected float _effectScale = 1f;
		/// <summary>
		/// Damage is an integer, unlike the float speed and size; it defaults to 1.
		/// </summary>
		[UnityEngine.HeaderAttribute("Values")]
		[UnityEngine.SerializeField]
		protected int _damage = 1;
		[UnityEngine.SerializeField]
		protected float _speed = 1f;
		[UnityEngine.SerializeField]
		protected float _size = 1f;
		/// <summary>
		/// Defaults to true, so weapons allow unit abilities unless the data turns it off.
		/// </summary>
		[UnityEngine.HeaderAttribute("Unit Abilities")]
		[UnityEngine.SerializeField]
		protected bool _allowUnitAbilities = true;

		public float EffectScale {
			get { return _effectScale; }
		}

		public int Damage {
			get { return _damage; }
		}

		public float Speed {
			get { return _speed; }
		}

		public float Size {
			get { return _size; }
		}

		public bool AllowUnitAbilities {
			get { return _allowUnitAbilities; }
		}
	}
}
