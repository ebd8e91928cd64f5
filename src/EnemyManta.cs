/*
 * Sets the stats of a slow, high-health enemy with a knockback multiplier of 0.1 and no knockback
 * stun. On spawn it points its particle scaler at the map object, so particle size follows the
 * map's scale.
 */
using UnityEngine;

public class EnemyManta : Enemy
{
    public ParticleScaler particleScaler;

    protected override void InitStats()
    {
        maxHealth = 800;
        moveSpeed = 2.85f;
        attackDamage = 1;
        scrapValue = 25;
        attackDelay = 0.5f;
        attackRate = 2;
        attackRange = 3.4f;
        startDepth = Depth.GroundHigher;
        knockbackMultiplier = 0.1f;
        knockbackStun = 0;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        particleScaler.SetObjectToTrackScale(MapManager.instance.gameObject);
        // Update is called once directly so the scale is applied at spawn without waiting for the
        // next frame.
        particleScaler.Update();
    }
}
