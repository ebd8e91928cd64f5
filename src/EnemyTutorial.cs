/*
 * A stationary one-hit enemy: one health, no speed, no scrap, flagged as a tutorial enemy, with
 * empty move and attack so it only stands idle once spawned.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class EnemyTutorial : Enemy
{
    protected override void InitStats()
    {
		maxHealth = 1f;
		moveSpeed = 0f;
		scrapValue = 0;
		
		startDepth = Depth.GroundHigher;
		
		isTutorialEnemy = true;
    }
	
	protected override void Move()
	{
	}
	
	protected override void Attack()
	{
	}
	
	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		
        // Runs after the base spawn actions so this idle state is the one that sticks.
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Idle);
	}
}
