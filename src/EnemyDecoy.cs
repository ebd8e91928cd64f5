/*
 * The decoy places a decoy weapon in a different random lane, then drifts slowly along its own
 * lane to a point Charge_Distance from the beast before switching to Charge_Speed and heading
 * straight at it. Move checks attack range first, so reaching attackRange ends either phase.
 */
using UnityEngine;

public class EnemyDecoy : Enemy
{
	const float Slow_Speed = 2.75f;
	const float Charge_Speed = 10f;
	const float Charge_Distance = 9f;

	Vector2 _moveTo;
	bool _isCharging;

	//
	// Initialization
	//
	protected override void InitStats()
	{
		// Stats
		maxHealth = 300f;
		moveSpeed = Slow_Speed;
		scrapValue = 25;

		// Attack
		attackDelay = 0.15f;
		attackRate = 1f;
		attackRange = 3.5f;

		// Special
		startDepth = Depth.AirHigher; // Spawns beast's level, a little higher
		knockbackMultiplier = 0.75f;
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();

		// Place the decoy weapon in a different random lane, facing the beast
		var weapon = CreateWeapon(WeaponManager.EnemyWeaponType.Decoy, weaponLoader);
		var spawner = MapManager.instance.GetRandomDifferentSpawner(this.spawner);
		weapon.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(spawner);
		weapon.FaceBeast(Vector2.zero);

		// Set moveTo to charge distance
		_moveTo = gameObject.GetPointAtDistanceFromBeast(Charge_Distance, laneOffset);
		// Resets the charge state on each spawn, since the charge phase overwrites moveSpeed with
		// Charge_Speed.
		_isCharging = false;
		moveSpeed = Slow_Speed;
	}

	//
	// Movement
	//
	protected override void Move()
	{
		if(IsInAttackRange())
		{
			ChangeLogicState(LogicState.WaitingToAttack);
			TriggerAnimation(AnimationTrigger.Idle);
		}
		else if(!_isCharging)
        {
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

			// The charge starts only once MoveTowardsPosition lands exactly on _moveTo.
			if((Vector2)transform.localPosition == _moveTo)
            {
				_isCharging = true;
				moveSpeed = Charge_Speed;
			}
        }
		else
        {
			MoveTowardsBeast();
		}

	}
}
