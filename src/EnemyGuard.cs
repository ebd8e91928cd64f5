/*
 * Sets the stats of an enemy that otherwise keeps all of its behaviour from Enemy.
 */
using UnityEngine;

public class EnemyGuard : Enemy
{
    protected override void InitStats()
    {
        scrapValue = 10;
        maxHealth = 95;
        attackDelay = 0.2f;
        moveSpeed = 6.4f;

        startDepth = Depth.GroundHigh;
    }
}
