using System.Collections;
using UnityEngine;

/// <summary>
/// Stationary bomb that waits in place, fires its attack once and then destroys itself.
/// </summary>
public class EnemyBomb : Enemy
{
	//
	// Initialization
	//
	protected override void InitStats()
	{
		scrapValue = 0;

		// Movement
		moveSpeed = 0f;

		// Combat
		maxHealth = 9999f;
		attackDelay = 1f;
		attackRate = 0.5f;
		attackDamage = 1;
		
		// Special
		knockbackMultiplier = 3f;
		startDepth = Depth.Low;
		knockbackStun = 0f; // DoCustomKnockback is set to true, so this is null anyways
		// Bomb sits near the beast, so lane offset is skipped or it could not reach its target.
		doesIgnoreOffset = true; // Bomb is near the beast, important so it can hit target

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

		// Distance is measured to the beast plus our lane offset, so knockback pushes outward
		// along our own lane.
		var distanceFromBeast = Vector2.Distance(transform.localPosition, (Vector2)MapManager.instance.beastLocalPosition
												+ laneOffset);
		var moveTo = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + knockbackDistance, laneOffset);
        // Speed is distance over Knockback_Duration, so any push finishes in the same time
        // whatever its length.
        var knockbackSpeed = (knockbackDistance / Knockback_Duration);

		// Exact equality is relied on, so MoveTowardsPosition must land exactly on moveTo or this
		// loop never ends.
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
