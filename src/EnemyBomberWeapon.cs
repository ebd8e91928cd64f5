using System.Collections;
using UnityEngine;

/// <summary>
/// Bomb dropped by the bomber; it waits, attacks once, then self-destructs, and gives scrap when
/// destroyed.
/// </summary>
public class EnemyBomberWeapon : Enemy
{
	//
	// Initialization
	//
	protected override void InitStats()
	{
		// Reward
		scrapValue = 10;

		// Movement
		moveSpeed = 0f;

		// Combat
		maxHealth = 1f;
		attackDelay = 1f;
		attackRate = 0.5f;
		attackDamage = 1;
		
		// Special
		knockbackMultiplier = 0f;
		startDepth = Depth.Low;
		knockbackStun = 0f; // DoCustomKnockback is set to true, so this is null anyways
		doesIgnoreOffset = true;

		// Default State
		_startingLogicState = LogicState.WaitingToAttack;
		_startingAnimation = AnimationTrigger.Idle;

		// Status Immunities
		_statusImmunities = new System.Collections.Generic.List<StatusEffect>()
		{
			StatusEffect.All
		};
	}

	// Override to destroy self after attack
	// Self-destructing after weapon creation instead of animation so if weapon is frozen, so are we
	public override void FrameEventCreateWeapon()
	{
		base.FrameEventCreateWeapon();
        SelfDestruct();
	}

	// Do nothing
	protected override void Move()
	{
    }

	protected override IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
	{
		// We do our own knockback, but not at the same rate as a typical enemy
		// All this code is shared between the Bomb and Bomber Weapon

		if(knockbackDistance <= 0) yield break;
		
		// Distance includes laneOffset so the push follows this bomb's lane outward from the
		// beast.
		var distanceFromBeast = Vector2.Distance(transform.localPosition, (Vector2)MapManager.instance.beastLocalPosition
												+ laneOffset);
		var moveTo = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + knockbackDistance, laneOffset);
        // Every push lasts Knockback_Duration, so longer pushes move faster.
        var knockbackSpeed = (knockbackDistance / Knockback_Duration);

		// Ends only when the position equals moveTo exactly.
		while((Vector2)transform.localPosition != moveTo)
		{
			gameObject.MoveTowardsPosition(moveTo, Vector2.zero, knockbackSpeed);
			yield return null;
		}
    }

	// If we're pushed back, do nothing. Our LogicState is already WaitingToAttack
	protected override void CustomPostKnockbackAction()
	{
    }
}
