/*
 * An enemy that blinks away once as it nears the beast. It approaches until the beast is in attack
 * range. The first time it comes within six units without being in range, it jumps to another
 * random spawner and is placed six units from the beast on its own lane. After that it keeps
 * walking in.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class EnemyTeleport : Enemy
{
	private const float Teleport_Distance = 6;
	private const float Appear_Distance = 6;
	
	/// <summary>
	/// Allows a single teleport per InitStats. It is cleared after the jump and set again when
	/// stats are reinitialised.
	/// </summary>
	private bool _willTeleport = true;
	
    protected override void InitStats()
    {
		maxHealth = 300f;
		// Gives 5.7.
		moveSpeed = .57f * 10f;
		attackDelay = .4f;
		attackRate = 1f;
		attackRange = 3f;
		scrapValue = 20;
		
		_willTeleport = true;
		
		ChangeLogicState(LogicState.Moving);
    }
	
	protected override void Move()
	{
		float distance = Vector3.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);
		
		// If the beast is in our range, attack it
		if (IsInAttackRange() == true)
		{
			ChangeLogicState(LogicState.WaitingToAttack);
			TriggerAnimation(AnimationTrigger.Idle);
		}
		else
		{
			// Attack range is checked first, so an enemy already within its three-unit attack
			// range never teleports. The distance uses local positions.
			if (distance < Teleport_Distance && _willTeleport == true)
			{
				ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.SparkleOut, gameObject, MapManager.MapLoader.High);
				
				MapManager.instance.PlaceEnemyAtDifferentRandomSpawner(gameObject, false);
				// The spawner placement only picks the new side. This call then sets the final
				// point at Appear_Distance, so the enemy reappears at the same six-unit ring it
				// left.
				gameObject.PlaceAtDistanceFromBeast(Appear_Distance, laneOffset);
				_willTeleport = false;
				
				ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.Sparkle, gameObject, MapManager.MapLoader.High);
				ChangeLogicState(LogicState.Moving);
				TriggerAnimation(AnimationTrigger.Move);
			}
			
			// Runs in the same frame as a teleport, so the enemy steps forward from its new
			// position at once.
			MoveTowardsBeast();
		}
	}
}
