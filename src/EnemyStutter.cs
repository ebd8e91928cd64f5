/*
 * Enemy that walks to a point 6 units from the beast, stands still for 0.75 seconds, then walks
 * the rest of the way and waits to attack once in range. Attack range is checked before the pause
 * logic, and knockback ends any pause in progress.
 */
using UnityEngine;

public class EnemyStutter : Enemy
{
    private const float Pause_Distance = 6;
    private const float Duration_Pause_Seconds = 0.75f;

    private bool _hasStartedPause;
    private float _currentPauseTime;

    protected override void InitStats()
    {
        maxHealth = 225;
        moveSpeed = 6.7f;
        attackDelay = 0.2f;
        scrapValue = 20;
        _hasStartedPause = false;
        _currentPauseTime = 0;
        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void Move()
    {
        if(IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
            // Returning early means that reaching range skips the pause logic entirely for this
            // call.
            return;
        }

        // Move into pause position
        if (!_hasStartedPause)
        {
            // The pause point is computed again on every call rather than stored.
            Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(Pause_Distance, laneOffset);
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, moveSpeed);

            if((Vector2)transform.localPosition == moveTo)
            {
                _hasStartedPause = true;
                _currentPauseTime = Duration_Pause_Seconds;
                TriggerAnimation(AnimationTrigger.Idle);
            }
        }
        // Stutter in place
        else if (_hasStartedPause && _currentPauseTime > 0)
        {
            // Once the timer reaches zero this branch is skipped for good, and the last branch
            // walks to the beast.
            _currentPauseTime -= Time.deltaTime;

            if(_currentPauseTime <= 0)
            {
                TriggerAnimation(AnimationTrigger.Move);
            }
        }
        // Walk to beast
        else
        {
            MoveTowardsBeast();
        }
    }

    protected override void CustomPostKnockbackAction()
    {
        base.CustomPostKnockbackAction();

        // Zeroing the timer skips any pause in progress. Because _hasStartedPause is not reset, a
        // knockback before the pause point still lets it pause there later, while a knockback
        // after it does not bring the pause back.
        _currentPauseTime = 0;
    }
}
