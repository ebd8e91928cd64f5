/*
 * Enemy that starts slow, speeds up on every movement step, and destroys itself right after its
 * weapon is created.
 */
using UnityEngine;

public class EnemyHatchling : Enemy
{
    private const float Start_Speed = 1f;
    private const float Acceleration = 15;

    private float _currentSpeed;

    protected override void InitStats()
    {
        maxHealth = 200;
        moveSpeed = Start_Speed;
        scrapValue = 15;
        attackDelay = 0.1f;
        knockbackMultiplier = 1.5f;

        startDepth = Depth.Low;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _currentSpeed = Start_Speed;
    }

    protected override void Move()
    {
        // Speed grows by 15 per second of frame time, so after 0.5 seconds it is 1 + 7.5 = 8.5;
        // DoSpawnActions puts it back to 1.
        _currentSpeed += Acceleration * Time.deltaTime;
        moveSpeed = _currentSpeed;

        base.Move();
    }

    public override void FrameEventCreateWeapon()
    {
        base.FrameEventCreateWeapon();

        SelfDestruct();
    }
}
