/*
 * Sets the stats of a fast enemy with no attack delay that destroys itself as soon as its weapon
 * is created.
 */
using UnityEngine;

public class EnemyMonkakazi : Enemy
{
    protected override void InitStats()
    {
        maxHealth = 80;
        moveSpeed = 12;
        attackDelay = 0.0f;
        scrapValue = 15;
        startDepth = Depth.Low;
    }

    public override void FrameEventCreateWeapon()
    {
        base.FrameEventCreateWeapon();

        SelfDestruct();
    }
}
