/*
 * Sets the stats of a slow, high-health enemy with a knockback multiplier of 0.33 that otherwise
 * keeps the base Enemy behaviour.
 */
using UnityEngine;

public class EnemyHeavy : Enemy
{
    protected override void InitStats()
    {
        maxHealth = 400;
        moveSpeed = 3.7f;
        attackDamage = 1;
        scrapValue = 15;
        attackDelay = 0.5f;
        attackRate = 1;
        attackRange = 3.6f;
        startDepth = Depth.GroundHigher;
        knockbackMultiplier = 0.33f;
    }
}
