/*
 * Weapon whose enemy hits deal 1.5 times weapon damage with a fixed 0.6 knockback. It skips the
 * base contact, max-health blast, knockback particle and first-hit handling.
 */
using UnityEngine;
public class BeastWeaponBunnyBerserk : BeastWeapon {
	public BeastWeaponBunnyBerserk(){}

	protected override void InteractWithEnemy(Enemy enemy) {
		if(enemy == null) {
			return;
		}
		var beast = GameManager.instance.activeBeastClass;
		if(beast == null) {
			return;
		}
		// Example: a weapon damage of 100 deals 150 before crits.
		enemy.TakeDamage(
			weaponDamage * 1.5f, 0.6f, beast.critChance, true, false, true, true, false,
			beast.GetRandomHitClip(), beast.GetCritClip()
		);
	}
	protected override void CompleteAttackIfNotCompleted() {
		if(!_attackComplete) {
			_attackComplete = true;
			GameManager.instance.activeBeastClass.CompleteAttack(didWeaponHit);
		}
	}
}
