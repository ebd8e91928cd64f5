/*
 * Flying enemy that first moves to a point 9.5 units from the beast and fires a random number of
 * missiles there, one every 0.5 seconds. It then waits 1 second and moves to the beast to attack.
 * Move checks attack range first, so reaching range at any stage switches it to waiting to attack.
 * DoSpawnActions resets the missile count, timers and target point on each spawn.
 */
using UnityEngine;

public class EnemyMissileShuttle : Enemy
{
    private const float Safe_Distance = 9.5f;
    private const float Missile_Launch_Delay = 0.5f;
    private const float Post_Missiles_Delay = 1;

    private bool _isDoneFiringMissiles;
    private int _missilesToFire;
    private float _missileDelay;
    private float _movementDelay;
    private Vector2 _moveTo;

    protected override void InitStats()
    {
        scrapValue = 30;
        maxHealth = 300;
        moveSpeed = 8;
        attackDelay = 0.4f;
        attackRate = 1;
        attackRange = 3.4f;
        knockbackMultiplier = 0.3f;
        startDepth = Depth.AirHigher;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _isDoneFiringMissiles = false;
        // The count is drawn once per spawn; firing ends when it drops to zero.
        _missilesToFire = EpicRandom.Range(2, 4);
        _missileDelay = Missile_Launch_Delay;
        // The safe point is fixed at spawn, using this enemy's lane offset.
        _moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance, laneOffset);
        _movementDelay = Post_Missiles_Delay;
    }

    protected override void Move()
    {
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
        // Else if has not finished firing missiles
        else if (!_isDoneFiringMissiles)
        {
            // Move to safe distance
            if ((Vector2)transform.localPosition != _moveTo)
            {
                gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
            }
            // Else fire missiles
            else
            {
                // The first missile leaves about 0.5 seconds after it arrives; with 3 missiles
                // they fire at about 0.5, 1.0 and 1.5 seconds.
                _missileDelay -= Time.deltaTime;

                if (_missileDelay <= 0)
                {
                    _missilesToFire--;
                    _missileDelay = Missile_Launch_Delay;

                    GameObject spawnedWeapon = CreateWeapon(weaponType, weaponLoader);
                    // Each missile is shifted up to 0.6 units left or right so that a volley
                    // spreads out.
                    spawnedWeapon.transform.localPosition += new Vector3(EpicRandom.Range(-0.6f, 0.6f), 0, 0);
                    
                    if (_missilesToFire <= 0)
                    {
                        _isDoneFiringMissiles = true;
                        TriggerAnimation(AnimationTrigger.Move);
                    }
                }
            }
        }
        // Else if has made safe and fired missiles
        else
        {
            // Wait for _movementDelay
            if (_movementDelay > 0)
            {
                // The 1-second wait runs only once, because _movementDelay is reset only in
                // DoSpawnActions.
                _movementDelay -= Time.deltaTime;
            }
            // Else move towards beast
            else
            {
                MoveTowardsBeast();
            }
        }
    }
}
