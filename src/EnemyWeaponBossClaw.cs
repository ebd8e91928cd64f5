/*
 * Boss weapon that, when hit by the player, always damages its owner; the final boss is briefly
 * opened to damage for that single call.
 */
using UnityEngine;

public class EnemyWeaponBossClaw : EnemyWeapon
{
    public override void GetHit(float damage, float critChance)
    {
        // The flag is set just around TakeDamage and cleared right after.
        if (_enemyScript.enemyType == EnemyManager.EnemyType.FinalBoss)
		{
			((EnemyFinalBoss) _enemyScript).canTemporarilyTakeDamage = true;
		}
		
		// Our player's clone might be too weak to do enough damage, so increase it if need be
		if (damage < 50f)
		{
			damage = 50f;
			critChance = 0;
		}
		_enemyScript.TakeDamage(damage, 0, critChance, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
		
		if (_enemyScript.enemyType == EnemyManager.EnemyType.FinalBoss)
		{
			((EnemyFinalBoss) _enemyScript).canTemporarilyTakeDamage = false;
		}
		
        if (destroyOnWeaponCollide == true)
        {
            if (destroyedParticleType != ParticleManager.ParticleType.None)
            {
				// Spawned on the owner rather than the claw.
				ParticleManager.instance.CreateParticleOnObject(destroyedParticleType, _enemyObj, MapManager.MapLoader.High);
			}

            ObjectPool.Recycle(gameObject);
        }
    }
}
