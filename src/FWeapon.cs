using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's thrown weapon, an equipment item named by the weapon data's component type. A
/// touch aims it (Aiming), the drawn samples become its path, and on release it leaves the hand
/// (Thrown): it follows the path from where it is, then keeps the last direction until it has
/// flown the throw distance. A weapon that returns to its sender then flies back (Returning) and is
/// caught at the snap distance; any other weapon is back in the hand at once. Every enemy it
/// touches on the way dies and the weapon's abilities hear of it.
/// </summary>
public class FWeapon : EquipmentItem
{
	public enum EState
	{
		None,
		Aiming,
		Thrown,
		Returning
	}

	private class TimedElement
	{
		public EElementType element;
		public float time;
	}

	/// <summary>
	/// Raised when the weapon leaves the hand.
	/// </summary>
	public event Action onThrown;

	[Header("Throw")]
	[SerializeField] private float _unitHitRadius = 0.5f;

	private EState state = EState.None;
	private readonly List<Vector2> path = new List<Vector2>();
	private Vector2 pathOffset;
	private int pathIndex;
	private Vector2 direction;
	private float distance;
	private Vector2 throwOrigin;
	private Vector3 handPosition;
	private int kills;
	private readonly List<UnitController> hitUnits = new List<UnitController>();
	private readonly List<TimedElement> elements = new List<TimedElement>();

	public EState State { get { return state; } }

	public override void DoUpdate(float dt)
	{
		base.DoUpdate(dt);

		if (elements.Count == 0)
		{
			return;
		}

		for (int i = elements.Count - 1; i >= 0; i--)
		{
			elements[i].time -= dt;
			if (elements[i].time <= 0f)
			{
				elements.RemoveAt(i);
			}
		}
		if (elements.Count == 0)
		{
			ResetColliderScale();
		}
	}

	public override void DoFixedUpdate(float dt)
	{
		base.DoFixedUpdate(dt);

		if (state == EState.Thrown)
		{
			Fly(dt);
		}
		else if (state == EState.Returning)
		{
			FlyBack(dt);
		}
	}

	/// <summary>
	/// One touch phase at a world position. Began aims a weapon in hand, Moved adds a sample when it
	/// is at least MinimumDistanceSampleRemoval from the last one, Ended throws when the path is at
	/// least MinimumDistanceToThrowWeapon long (a shorter one is dropped). True when the weapon left
	/// the hand.
	/// </summary>
	public bool SetInput(TouchPhase phase, Vector2 position)
	{
		switch (phase)
		{
			case TouchPhase.Began:
				if (state != EState.None)
				{
					return false;
				}
				state = EState.Aiming;
				path.Clear();
				path.Add(position);
				return false;

			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (state == EState.Aiming)
				{
					AddSample(position);
				}
				return false;

			case TouchPhase.Ended:
				if (state != EState.Aiming)
				{
					return false;
				}
				AddSample(position);
				return Throw();

			default:
				if (state == EState.Aiming)
				{
					CancelAim();
				}
				return false;
		}
	}

	/// <summary>
	/// A weapon in flight turns back to its sender now.
	/// </summary>
	public void ReturnToSender()
	{
		if (state == EState.Thrown)
		{
			state = EState.Returning;
		}
	}

	/// <summary>
	/// Gives the weapon an element for a time (game time of its owner); the same element keeps the
	/// longer of both times. While any element is on, the hit area is scaled by the weapon's effect
	/// scale.
	/// </summary>
	public void AddTimedElement(EElementType element, float time)
	{
		TimedElement timed = null;
		for (int i = 0; i < elements.Count; i++)
		{
			if (elements[i].element == element)
			{
				timed = elements[i];
			}
		}

		if (timed == null)
		{
			timed = new TimedElement();
			timed.element = element;
			elements.Add(timed);
		}
		timed.time = Mathf.Max(timed.time, time);

		Data.EquipmentWeapon weapon = equipment as Data.EquipmentWeapon;
		SetColliderScale(weapon != null ? weapon.EffectScale : 1f);
	}

	/// <summary>
	/// Drops an aim, puts a flying weapon back in the hand and clears the elements.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		elements.Clear();
		if (state == EState.Thrown || state == EState.Returning)
		{
			Catch(false);
		}
		CancelAim();
	}

	private void AddSample(Vector2 position)
	{
		if ((position - path[path.Count - 1]).magnitude >= DataStorage.Configuration.MinimumDistanceSampleRemoval)
		{
			path.Add(position);
		}
	}

	private void CancelAim()
	{
		path.Clear();
		if (state == EState.Aiming)
		{
			state = EState.None;
		}
	}

	private bool Throw()
	{
		float length = 0f;
		for (int i = 1; i < path.Count; i++)
		{
			length += (path[i] - path[i - 1]).magnitude;
		}

		if (path.Count < 2 || length < DataStorage.Configuration.MinimumDistanceToThrowWeapon)
		{
			CancelAim();
			return false;
		}

		handPosition = transform.localPosition;
		throwOrigin = transform.position;
		// The drawn shape is flown from where the weapon is, not from where the finger started.
		pathOffset = throwOrigin - path[0];
		pathIndex = 1;
		direction = Vector2.zero;
		distance = 0f;
		kills = 0;
		hitUnits.Clear();

		Detach(false);
		SetBoneFollowing(false);
		state = EState.Thrown;

		if (onThrown != null)
		{
			onThrown();
		}
		return true;
	}

	private void Fly(float dt)
	{
		float step = Speed * dt;
		Vector2 position = transform.position;

		while (step > 0f && pathIndex < path.Count)
		{
			Vector2 to = (path[pathIndex] + pathOffset) - position;
			float length = to.magnitude;
			if (length > 0f)
			{
				direction = to * (1f / length);
			}

			if (length <= step)
			{
				position = path[pathIndex] + pathOffset;
				distance += length;
				step -= length;
				pathIndex++;
			}
			else
			{
				position = position + direction * step;
				distance += step;
				step = 0f;
			}
		}

		if (step > 0f)
		{
			position = position + direction * step;
			distance += step;
		}

		MoveTo(position, dt);
		CheckHits();

		if (state == EState.Thrown && distance >= ThrowDistance)
		{
			if (ReturnsToSender)
			{
				state = EState.Returning;
			}
			else
			{
				Catch(true);
			}
		}
	}

	private void FlyBack(float dt)
	{
		Vector2 position = transform.position;
		Vector2 hand = lastAttachmentTransform != null ? lastAttachmentTransform.position + handPosition : (Vector3)throwOrigin;
		Vector2 to = hand - position;
		float length = to.magnitude;
		float step = Speed * dt;

		if (length <= step || length <= SnapDistance)
		{
			Catch(true);
			return;
		}

		MoveTo(position + to * (step / length), dt);
		CheckHits();

		if ((hand - (Vector2)transform.position).magnitude <= SnapDistance)
		{
			Catch(true);
		}
	}

	private void MoveTo(Vector2 position, float dt)
	{
		transform.position = new Vector3(position.x, position.y, transform.position.z);

		Data.EquipmentThrowableWeapon throwable = equipment as Data.EquipmentThrowableWeapon;
		if (throwable != null)
		{
			transform.Rotate(new Vector3(0f, 0f, 1f), -throwable.RotationSpeed * dt);
		}
	}

	/// <summary>
	/// Kills every live enemy inside the hit area that this throw has not hit yet.
	/// </summary>
	private void CheckHits()
	{
		Vector2 center = transform.position;
		float radius = _unitHitRadius;
		if (myCollider != null)
		{
			center = (Vector2)myCollider.transform.position + myCollider.offset;
			radius += myCollider.radius;
		}

		UnitController[] units = Pool.GetAllUsed<UnitController>();
		for (int i = 0; i < units.Length; i++)
		{
			UnitController unit = units[i];
			AiControls ai = unit.Controls as AiControls;
			if (ai == null || ai.State != AiControls.EState.Alive || hitUnits.Contains(unit))
			{
				continue;
			}
			if (((Vector2)unit.transform.position - center).magnitude > radius)
			{
				continue;
			}

			Hit(unit, ai);
		}
	}

	/// <summary>
	/// The n-th kill of a throw is worth n times PointIncreasePerExtraKill, plus a long shot far
	/// from the thrower and a close encounter near the flowers.
	/// </summary>
	private void Hit(UnitController unit, AiControls ai)
	{
		Data.Configuration config = DataStorage.Configuration;

		hitUnits.Add(unit);
		kills++;
		ai.Kill();

		int points = kills * config.PointIncreasePerExtraKill;
		if (((Vector2)unit.transform.position - throwOrigin).magnitude >= config.LongThrowDistance)
		{
			points += config.PointLongshot;
		}
		if (unit.transform.position.x <= config.FlowerXPosition + config.FlowerCloseEncounter)
		{
			points += config.PointCloseEncounter;
		}
		Game.AddPoints(points);

		OnUnitHit(unit);
	}

	/// <summary>
	/// Back in the hand. A finished throw also scores its multi kill: ultra, monster or multi,
	/// whichever count it reaches first.
	/// </summary>
	private void Catch(bool scoreThrow)
	{
		Reattach();
		transform.localPosition = handPosition;
		transform.localRotation = Quaternion.identity;
		SetBoneFollowing(true);
		state = EState.None;
		path.Clear();

		if (!scoreThrow)
		{
			return;
		}

		Data.Configuration config = DataStorage.Configuration;
		if (kills >= config.PointUltraKillCount)
		{
			Game.AddPoints(config.PointUltraKillPoints);
		}
		else if (kills >= config.PointMonsterKillCount)
		{
			Game.AddPoints(config.PointMonsterKillPoints);
		}
		else if (kills >= config.PointMultiKillCount)
		{
			Game.AddPoints(config.PointMultiKillPoints);
		}
	}

	private void SetBoneFollowing(bool following)
	{
		Spine.Unity.BoneFollower follower = GetComponent<Spine.Unity.BoneFollower>();
		if (follower != null)
		{
			follower.enabled = following;
		}
	}

	/// <summary>
	/// The thrower's AttackSpeed, in units a second.
	/// </summary>
	private float Speed
	{
		get { return stats.GetValue(EUnitStat.AttackSpeed); }
	}

	private float ThrowDistance { get { return ThrowableSetting(t => t.ThrowDistance, 30f); } }

	private float SnapDistance { get { return ThrowableSetting(t => t.SnapDistanceToSender, 0.3f); } }

	private bool ReturnsToSender { get { return ThrowableSetting(t => t.ReturnToSender, false); } }

	/// <summary>
	/// A setting of the throwable weapon, or the fallback when the equipment is not throwable.
	/// </summary>
	private T ThrowableSetting<T>(System.Func<Data.EquipmentThrowableWeapon, T> setting, T fallback)
	{
		Data.EquipmentThrowableWeapon throwable = equipment as Data.EquipmentThrowableWeapon;
		return throwable != null ? setting(throwable) : fallback;
	}
}
