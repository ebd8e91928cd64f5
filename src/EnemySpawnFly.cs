/*
 * Enemy that ignores lane offset and moves to a point 8 units from the beast. It circles the beast
 * at 1.5 times its move speed for a random number of lane crossings, then faces the beast and
 * walks in to attack. Knockback stays off while it approaches and circles and is set back to 1
 * when the circling ends. Move checks attack range first, so it can attack at any stage.
 */
using UnityEngine;

public class EnemySpawnFly : Enemy
{
    private float circleRadius = 8;

    private bool _hasStartedOrbit = false;
    private bool _hasFinishedOrbit = false;
    private int _laneIntersectCount;
    private bool _isCounterClockwise;
    private Vector2 _moveTo;
    /// <summary>
    /// This is the multiplier restored after circling; until then InitStats and DoSpawnActions keep
    /// the live value at 0.
    /// </summary>
    private float _realKnockbackMultiplier = 1f;

    protected override void InitStats()
    {
        maxHealth = 150;
        moveSpeed = 7;
        scrapValue = 5;
        knockbackMultiplier = 0;
        attackDelay = 0.1f;
        doesIgnoreOffset = true;
        startDepth = Depth.GroundHigh;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _hasStartedOrbit = false;
        _hasFinishedOrbit = false;
        _laneIntersectCount = EpicRandom.Range(0, 1);
        _moveTo = gameObject.GetPointAtDistanceFromBeast(circleRadius, laneOffset);
        knockbackMultiplier = 0;
        _isCounterClockwise = EpicRandom.Range(1, 2) == 1;

        // Clockwise flyers get one extra crossing before heading in.
        if (!_isCounterClockwise)
        {
            _laneIntersectCount++;
        }
    }

    protected override void Move()
    {
        // Attacks
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
        }
        // Else if is not in circle
        else if (!_hasStartedOrbit)
        {
            gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

            if ((Vector2)transform.localPosition == _moveTo)
            {
                _hasStartedOrbit = true;
            }
        }
        // Else if is in circle and has not passed all lanes
        else if (!_hasFinishedOrbit)
        {
            // A move speed of 7 gives an orbit speed of 10.5.
            gameObject.RotateAroundBeast(moveSpeed * 1.5f, _isCounterClockwise, circleRadius, false, false, out bool hasIntersected);

            if(hasIntersected)
            {
                _laneIntersectCount--;
                // A starting count of 0 or 1 both end at the first crossing, because the check is
                // for zero or below.
                if(_laneIntersectCount <= 0)
                {
                    knockbackMultiplier = _realKnockbackMultiplier;
                    _hasFinishedOrbit = true;
                    gameObject.FaceBeast(Vector2.zero);
                }
            }
        }
        // Else if has passed through all lanes, move towards beast and attack
        else
        {
            MoveTowardsBeast();
        }
    }
}
