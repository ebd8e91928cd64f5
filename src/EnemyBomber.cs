using UnityEngine;

/// <summary>
/// Flyer that swoops over the beast, drops BomberWeapon bombs in neighbouring lanes, then leaves
/// and dies without reward.
/// </summary>
public class EnemyBomber : Enemy
{
	// First Movement Step Consts
	const float Safe_Distance = 9.75f; // Distance from beast before and after the flyover
	const float Offscreen_Distance = 18f; // Distance from beast to just off screen
	const float Flyover_Scale = 1.2f; // Size of the bomber when flying over
	const float Scale_Change_Duration = 0.8f; // When transitioning between normal and flyover size

	const float Slow_Speed = 2f;
	const float Charge_Speed = 18f;
	
	// Second Movement Step Consts
	const float Bomb_Distance = 2.5f; // Minimum distance from beast to bomb
	const float Bomb_Base_Duration = 0.75f;
	const float Bomb_Extra_Duration = 0.2f;

	// Movement Step Vars
	int _currentBehaviorStep;
	Vector2 _moveTo;
	float _currentBehaviorStepTime;

	// Dropper Vars
	int _bombsToDrop;

	//
	// Initialization
	//
	protected override void InitStats()
	{
		// Combat
		maxHealth = 1f;
		moveSpeed = 4f;

		// Reward
		scrapValue = 0;

		// Knockback stats
		knockbackMultiplier = 0f;
		doesIgnoreOffset = true; // We're using our own movement logic
		startDepth = Depth.AirHigher;

        // Status Immunities
        _statusImmunities = new System.Collections.Generic.List<StatusEffect>()
		{
			StatusEffect.All
		};

		// Behaviour steps are numbered from 1 upward, and DoBombDropBehavior advances them one at
		// a time.
		_currentBehaviorStep = 1;
	}

	//
	// Movement
	//
	protected override void Move()
	{
		DoBombDropBehavior();
	}

	// When spawning, first head towards a point at a safe distance from the beast
	// Then, slow down and grow while drifting towards the beast
	// Change scale so there is a visual transition
	// Then charge over the beast and drop bombs
	// Then quickly get out of there to the other side of the beast
	// Then shrink back down and leave the screen
	void DoBombDropBehavior()
	{
		// Each case runs once per frame; a step only advances when its arrival or timer condition
		// is met.
		switch (_currentBehaviorStep)
		{
			// Getting Position
			case 1:
			// Just spawned in
				_moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance);
				_currentBehaviorStep++;
				break;

			// Heading Towards 1st Position
			case 2:
			// Moving to position at a safe distance
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

				if((Vector2)transform.localPosition == _moveTo)
				{
					_currentBehaviorStep++;
					_currentBehaviorStepTime = Scale_Change_Duration;
				}
				break;

			// Changing Scale
			case 3:
			// Change scale as we move slowly
				_currentBehaviorStepTime -= Time.deltaTime;
				// Scale grows from 1 to Flyover_Scale as time runs out, e.g. halfway through gives
				// 1.2 - 0.2 * 0.5 = 1.1.
				var scale = Flyover_Scale - Mathf.Abs(Flyover_Scale - 1f)
                                          * ((_currentBehaviorStepTime / Scale_Change_Duration));
				transform.localScale = new Vector3(scale, scale, 1f);

				gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, Slow_Speed);

				if(_currentBehaviorStepTime <= 0)
                {
					transform.localScale = new Vector3(Flyover_Scale, Flyover_Scale, 1f);
					_currentBehaviorStep++;
					// The exit point is picked now, from where we are when growing ends, so it
					// lies across the beast from us.
					_moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance);
				}
                break;

            // Fly over
            case 4:
			// Now we fly over the beast
				gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, Charge_Speed * 1.5f);

				// Bombs drop only on the frame we reach the beast's exact position, and the step
				// advances so they drop once.
				if((Vector2)transform.localPosition == (Vector2)MapManager.instance.beastLocalPosition)
				{
					// Drop some bombs when we hit the spot
					// min/max random lanes we can drop in
					_bombsToDrop = EpicRandom.Range(1, 2);
					MapManager.Spawner spawner = MapManager.instance.GetRandomLaneSpawner();
					GameObject enemy;

					// Base time on the bombs we drop, do this so there's less overlapping bomb noises
					var dropDuration = Bomb_Base_Duration + (_bombsToDrop * Bomb_Extra_Duration);

					for(var i = 0; i<_bombsToDrop; ++i)
                    {
						enemy = SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.BomberWeapon, false);
						MapManager.instance.PlaceEnemyAtSpawner(enemy, spawner, false);
						enemy.GetComponent<Enemy>().attackDelay = dropDuration;
						enemy.PlaceAtDistanceFromBeast(Bomb_Distance);
						// Each further bomb goes in the next lane after the previous one, so no
						// two bombs share a lane.
						spawner = MapManager.instance.GetNextLaneSpawner(spawner);
					}
					_currentBehaviorStep++;
				}
				break;

			// Get Out Of Dodge
			case 5:
			// We just dropped the bombs, now we move to the other side of the beast
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Charge_Speed * 1.5f);

				if((Vector2)transform.localPosition == _moveTo)
                {
					_currentBehaviorStep++;
					_moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance);
					_currentBehaviorStepTime = Scale_Change_Duration;
				}
				break;

			// Change Scale Back Down
			// Move offscreen while scaling back down
			case 6:
				// Change scale as we move slowly
				_currentBehaviorStepTime -= Time.deltaTime;
				var magnitude = Mathf.Abs(Flyover_Scale - 1f);
				var addedScale = magnitude * ((_currentBehaviorStepTime / Scale_Change_Duration));
				// Scale shrinks from Flyover_Scale back to 1 as the timer drains.
				scale = 1f + addedScale;
				transform.localScale = new Vector3(scale, scale, 1f);

				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Slow_Speed);

				if(_currentBehaviorStepTime <= 0)
                {
					transform.localScale = Vector3.one;
					_currentBehaviorStep++;
				}
				break;

			// Exit
			case 7:
			// Take off, BIRD!
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

				if((Vector2)transform.localPosition == _moveTo)
				{
					// Leaving the screen removes the bomber through Die(false).
					Die(false);
				}
				break;
        }
    }
}
