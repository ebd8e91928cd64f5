/*
 * Enemy that, when it dies, releases a random number of mini spawns at its own position. Each one
 * gets this enemy's spawner and a random lane offset and is sent flying backwards before the base
 * death runs.
 */
using UnityEngine;

public class EnemySpawn : Enemy
{
    protected override void InitStats()
    {
        scrapValue = 10;
        maxHealth = 400;
        attackDelay = 0.2f;
        moveSpeed = 4;
        knockbackMultiplier = 0.7f;
        startDepth = Depth.GroundHigh;
    }

    protected override void Die(bool killedByBeast = true)
    {
        int spawnCount = EpicRandom.Range(0, 4);

        for (int i = 0; i < spawnCount; i++)
        {
            GameObject enemyGameObject = SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.MiniSpawn, true);
            EnemyMiniSpawn enemyMiniSpawn = enemyGameObject.GetComponent<EnemyMiniSpawn>();
            enemyMiniSpawn.spawner = spawner;
            // The parent's lane offset is passed along so EnemyMiniSpawn can find its target on
            // this lane before shifting to its own offset.
            enemyMiniSpawn.parentLaneOffset = laneOffset;
            enemyMiniSpawn.laneOffset = MapManager.instance.GetRandomLaneOffset(spawner);
            enemyMiniSpawn.FlyBackwards();
        }

        // The mini spawns are created before the base death runs, while this enemy's position,
        // spawner and lane offset are still set.
        base.Die(killedByBeast);
    }
}
