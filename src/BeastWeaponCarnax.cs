/*
 * Adds a blood particle when this weapon leaves a non-tutorial enemy at zero health or less,
 * picking the variant from the active beast's paw side.
 */
using UnityEngine;

public class BeastWeaponCarnax : BeastWeapon
{
	protected override void InteractWithEnemy(Enemy enemy)
	{
		// Read before the base interaction so the particle appears where the enemy was hit.
		Vector2 particleLocalPosition = enemy.transform.localPosition;
		base.InteractWithEnemy(enemy);

		Beast beast = GameManager.instance.activeBeastClass;
		if (beast == null) { return; }

		bool gibbedEnemy = enemy.isTutorialEnemy == false && enemy.health <= 0;
		if(gibbedEnemy) {
			ParticleManager.ParticleType particleType = beast.isSouthPaw ? ParticleManager.ParticleType.CarnaxBloodSouthPaw : ParticleManager.ParticleType.CarnaxBloodNorthPaw;
			ParticleManager.instance.CreateParticle(particleType, particleLocalPosition, 0, MapManager.MapLoader.High);
        }
	}
}
