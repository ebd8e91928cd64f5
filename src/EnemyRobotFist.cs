/*
 * Flying enemy that ignores lane offset and moves to a point 9 units from the beast. It circles
 * the beast for a random number of lane crossings, reversing direction at each one, then pauses
 * 0.4 seconds and charges straight at the beast. It attacks when a charge brings it into range;
 * both Attack and knockback send it back out to repeat with a new crossing count. In Move,
 * _isCharging and _isRotating pick the phase, and with neither set it returns to the safe point.
 */
using UnityEngine;

public class EnemyRobotFist : Enemy
{
    private const float Charge_Speed = 13;
    private const float Normal_Speed = 10;
    private const float Charge_Pause_Duration = 0.4f;
    private const float Rotate_Distance = 9;

    private bool _isCounterClockwise;
    private int _lanePasses;
    private Vector2 _safePosition;
    private float _chargePause;
    private bool _isRotating;
    private bool _isCharging;

    protected override void InitStats()
    {
        maxHealth = 750;
        // The safe-point and circling phases pass Normal_Speed explicitly instead of moveSpeed.
        moveSpeed = Charge_Speed;
        scrapValue = 30;
        knockbackMultiplier = 0;
        attackDelay = 0;
        attackRange = 3;
        startDepth = Depth.AirHigh;
        doesIgnoreOffset = true;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _isCharging = false;
        _isRotating = false;
        _isCounterClockwise = EpicRandom.Range(0, 1) == 1;
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);
        _chargePause = 0;
    }

    protected override void Move()
    {
        // Attacks if its charging and runs into beast
        if (IsInAttackRange() && _isCharging)
        {
            // Only a charging fist attacks; being in range while circling or returning does not
            // start an attack.
            ChangeLogicState(LogicState.WaitingToAttack);
        }
        // Else if has not started charging and has not started rotating, move to a safe spot
        else if(!_isCharging && !_isRotating)
        {
            gameObject.MoveTowardsPosition(_safePosition, Vector2.zero, Normal_Speed);

            if ((Vector2)transform.localPosition == _safePosition)
            {
                // If has more lanes to pass, rotate around at a safe distance
                if (_lanePasses > 0)
                {
                    // With passes left it circles at the safe distance instead of charging right
                    // away.
                    _isRotating = true;
                }
                // Else start charging towards player
                else
                {
                    _isCharging = true;
                    _chargePause = Charge_Pause_Duration;
                }
            }
        }
        // Else if is charing
        else if (_isCharging)
        {
            // The 0.4-second pause counts down before the charge begins, about 24 frames at 60
            // frames per second.
            if (_chargePause > 0) { _chargePause -= Time.deltaTime; }

            if (_chargePause <= 0)
            {
                MoveTowardsBeast();
            }
        }
        // Else if is rotating around beast
        else if (_isRotating)
        {
            gameObject.RotateAroundBeast(Normal_Speed, _isCounterClockwise, Rotate_Distance, true, true, out bool hasIntersected);

            if (hasIntersected)
            {
                // Each crossing uses up one pass and reverses direction, so the fist sweeps back
                // and forth across the lanes.
                _lanePasses--;
                _isCounterClockwise = !_isCounterClockwise;
                
                if(_lanePasses <= 0)
                {
                    _chargePause = Charge_Pause_Duration;
                    _isCharging = true;
                    _isRotating = false;
                }
            }
        }
    }

    protected override void Attack()
    {
        CreateWeapon(weaponType, weaponLoader);

        // After attacking it leaves charge mode and picks a new safe point and pass count, so the
        // whole cycle starts over.
        _isCharging = false;
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected override void CustomPostKnockbackAction()
    {
        // Knockback cancels a charge the same way an attack does and sends it back to a fresh safe
        // point.
        _isCharging = false;
        _lanePasses = EpicRandom.Range(1, 3);
        _safePosition = gameObject.GetPointAtDistanceFromBeast(Rotate_Distance, Vector2.zero);

        base.CustomPostKnockbackAction();
    }
}
