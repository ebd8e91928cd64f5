/*
 * Tutorial enemy that spawns 7.5 units from the beast and stands idle until the wave manager
 * reports tutorial progress of 4 dead enemies. One second later it walks toward the beast, and
 * once in attack range it goes idle with a custom animation. It subscribes to the tutorial event
 * in OnEnable and unsubscribes in OnDisable, so only enabled instances react.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScientist : Enemy
{
    protected override void OnEnable()
    {
        base.OnEnable();
        WaveManager.onTutorialProgressChange += HandleTutorialProgressChange;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Unsubscribing here stops a disabled instance from starting the walk when progress
        // changes.
        WaveManager.onTutorialProgressChange -= HandleTutorialProgressChange;
    }

    protected override void InitStats()
    {
        attackDamage = 0;
        maxHealth = 95;
        attackRange = 4.5f;
        moveSpeed = 4;
        attackRate = 1.5f;
        scrapValue = 25;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        gameObject.PlaceAtDistanceFromBeast(7.5f);
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Idle);
    }

    private void HandleTutorialProgressChange(int deadEnemies)
    {
        // Only a count of exactly 4 starts the walk; any other value is ignored.
        if(deadEnemies == 4)
        {
            StartCoroutine(TurnAndWalkToBeastRoutine());
        }
    }

    private IEnumerator TurnAndWalkToBeastRoutine()
    {
        yield return new WaitForSeconds(1f);

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void Move()
    {
        if(!IsInAttackRange())
        {
            MoveTowardsBeast();
        }
        else
        {
            // Its attack damage is 0, and in range it switches to Idle with CustomState instead of
            // WaitingToAttack.
            ChangeLogicState(LogicState.Idle);
            TriggerAnimation(AnimationTrigger.CustomState);
        }
    }
}
