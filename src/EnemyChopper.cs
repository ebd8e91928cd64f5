using System.Collections;
using UnityEngine;

/// <summary>
/// Flyer that reaches its orbit radius, circles the beast past a random number of lanes, then heads
/// straight in.
/// </summary>
public class EnemyChopper : Enemy
{
	float orbitingRadius = 7f;
	/// <summary>
	/// Knockback stays 0 while orbiting; this value is applied only once the orbit ends.
	/// </summary>
	float _realKnockbackMultiplier = 1.3f; // Starts stationary, then we set this later
	bool _isCounterClockwise = true;

	bool _hasStartedOrbit;
	bool _hasFinishedOrbit;
	int _laneIntersectCount;

	Vector2 _moveTo;

	//
	// Initialization
	//
	protected override void InitStats()
	{
		// Stats
		maxHealth = 200f;
		moveSpeed = 7f;
		scrapValue = 15;

		// Special
		knockbackMultiplier = 0f;
		attackDelay = 0.1f; // Kills you pretty quick, fastest attack of all the enemies

		doesIgnoreOffset = true;
		startDepth = Depth.AirHigh;
        _statusImmunities = new System.Collections.Generic.List<StatusEffect>()
		{
			StatusEffect.Suck
		};
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();

		// Going clockwise and counter clockwise
		_hasStartedOrbit = false;
		_hasFinishedOrbit = false;
		// Number of lane crossings before the orbit ends, drawn from EpicRandom.Range(1, 3).
		_laneIntersectCount = EpicRandom.Range(1, 3);
		_moveTo = gameObject.GetPointAtDistanceFromBeast(orbitingRadius, laneOffset);
		// Reset here because a previous life may have left the real multiplier in place.
		knockbackMultiplier = 0f;

		// Random which direction we go
		_isCounterClockwise = EpicRandom.Range(1, 2) == 1;
	}

	//
	// Movement
	//
	protected override void Move()
	{
		// Randomly orbit around counter clockwise or clockwise
		// 1. We move towards the orbit point in our lane
		// 2. Start circumventing
		// 3. Orbit until we realize we're done circumventing
		// 4. Then move towards beast head on

		if(IsInAttackRange())
		{
			ChangeLogicState(LogicState.WaitingToAttack);
			return;
		}

		// #1
		if(!_hasStartedOrbit)
		{
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

			if((Vector2)transform.localPosition == _moveTo)
			{
				_hasStartedOrbit = true;
			}
			return;
		}

		// #2 and 3
		if(!_hasFinishedOrbit)
		{
			bool didIntersectLaneLocation;
			gameObject.RotateAroundBeast(moveSpeed * 1.5f, _isCounterClockwise, orbitingRadius, true, false, out didIntersectLaneLocation);

			if(didIntersectLaneLocation)
			{
				_laneIntersectCount--;

				if(_laneIntersectCount <= 0)
				{
					knockbackMultiplier = _realKnockbackMultiplier;
					_hasFinishedOrbit = true;
					// Suck immunity only lasts for the orbit. This removes it from the list, and
					// InitStats adds it back when the pool enables the chopper again.
					_statusImmunities.Remove(StatusEffect.Suck);
				}
			}

			return;
		}

		// #4
		MoveTowardsBeast();
	}

	//
	// Overrides
	//
	protected override IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
	{
		// While knockback is disabled we play a hurt pause in place instead of being pushed.
		if(knockbackMultiplier > 0f)
		{
			yield return base.CustomKnockbackMotionRoutine(knockbackDistance);
		}
		else
		{
			ChangeLogicState(LogicState.Idle);

			TriggerAnimation(AnimationTrigger.Hurt);

			yield return new WaitForSeconds(Knockback_Duration);

			CustomPostKnockbackAction();
        }
	}
}
