/*
 * Damages each entering enemy with the Thorns mutation total, using the beast's own knockback and
 * crit chance, all read from the beast cached at enable.
 */
using UnityEngine;

public class GizmoThorns : Gizmo {

	private Beast _beast;

	protected override void OnEnable() {
		base.OnEnable();
		_beast = GameManager.instance.activeBeastClass;
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		float damage = _beast.GetTotalMutationValue(Mutation.BehaviorType.Thorns);
		enemy.TakeDamage(damage, _beast.knockback, _beast.critChance, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}
}
