using System.Collections;
using UnityEngine;

/// <summary>
/// The player: stands still and throws the weapon it holds. A touch that starts while the weapon
/// is in hand aims it, the finger draws the path, and lifting the finger throws it (see FWeapon).
/// Touches come from CInput while the unit plays and the weapon is enabled; tutorials feed
/// SetWeaponInput directly.
/// </summary>
public class PlayerControls : Controls, IInput
{
	[SerializeField] [HideInInspector] private FWeapon _weapon;
	[SerializeField] private string _throwClip = "Throw";
	[SerializeField] private string _idleClip = "Idle";

	/// <summary>
	/// The weapon in the unit's Weapon slot; null when that item is not an FWeapon.
	/// </summary>
	public FWeapon Weapon { get { return _weapon; } }

	public override IEnumerator Setup(UnitController controller, Data.UnitBehaviour behaviour)
	{
		_weapon = controller.Slots.Get(EEquipmentType.Weapon) as FWeapon;
		yield return StartCoroutine(base.Setup(controller, behaviour));
	}

	public override void DoUpdate(float dt)
	{
		// Nothing is read while the unit is paused.
		if (dt <= 0f)
		{
			return;
		}

		CTouch touch;
		if (!CInput.TryGetTouch(this, out touch, false))
		{
			return;
		}

		Camera camera = Camera.main;
		if (camera == null)
		{
			return;
		}

		touch.Use(this);
		SetWeaponInput(touch.Phase, camera.ScreenToWorldPoint(touch.Position));
	}

	/// <summary>
	/// One touch phase at a world position, passed to the weapon; the throw clip plays when the
	/// weapon leaves the hand.
	/// </summary>
	public void SetWeaponInput(TouchPhase phase, Vector2 position)
	{
		if (_weapon == null)
		{
			return;
		}

		if (_weapon.SetInput(phase, position) && !string.IsNullOrEmpty(_throwClip))
		{
			controller.Animator.Play(_throwClip);
			if (!string.IsNullOrEmpty(_idleClip))
			{
				controller.Animator.Queue(_idleClip, true);
			}
		}
	}

	/// <summary>
	/// Plays the clip in a loop.
	/// </summary>
	public void PlayAnimation(string animationName)
	{
		controller.Animator.Play(animationName, true);
	}

	/// <summary>
	/// Drops an aim in progress and puts the weapon back in the hand.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		if (_weapon != null)
		{
			_weapon.Reset();
		}
	}

	bool IInput.Usable(CTouch touch)
	{
		return _weapon != null && _weapon.enabled && touch.Phase == TouchPhase.Began && _weapon.State == FWeapon.EState.None;
	}
}
