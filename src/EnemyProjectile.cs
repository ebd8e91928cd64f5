/*
 * Enemy that advances in bursts: it walks for 0.7 seconds, stands for 1.25 seconds, and repeats
 * until it is in attack range, where it waits to attack. After knockback the cycle starts again
 * with a fresh walk phase.
 */
using UnityEngine;

public class EnemyProjectile : Enemy
{
    private const float Duration_Walk_Seconds = 0.7f;
    private const float Duration_Wait_Seconds = 1.25f;

    private float _currentWalkWaitTime;
    private bool _isWalking = true;

    protected override void InitStats()
    {
        maxHealth = 350;
        moveSpeed = 5.25f;
        attackDelay = 0.4f;
        attackRate = 1;
        attackRange = 3;
        scrapValue = 25;
        // The first phase is a 0.7-second walk, because _isWalking starts true.
        _currentWalkWaitTime = Duration_Walk_Seconds;
        _isWalking = true;
}

    protected override void Move()
    {
        if(IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
            _isWalking = false;
        }
        else
        {
            // The timer runs only while out of range; when it runs out the phase flips, so 0.7
            // seconds of walking is followed by 1.25 seconds of standing.
            _currentWalkWaitTime -= Time.deltaTime;

            if (_currentWalkWaitTime <= 0)
            {
                _isWalking = !_isWalking;
                TriggerAnimation((_isWalking) ? AnimationTrigger.Move : AnimationTrigger.Idle);
                _currentWalkWaitTime = (_isWalking) ? Duration_Walk_Seconds : Duration_Wait_Seconds;
            }

            if(_isWalking) { MoveTowardsBeast(); }
        }
    }

    protected override void CustomPostKnockbackAction()
    {
        base.CustomPostKnockbackAction();

        // Restarting with a walk means it heads back toward the beast right after being pushed
        // away.
        _isWalking = true;
        _currentWalkWaitTime = Duration_Walk_Seconds;
    }
}
