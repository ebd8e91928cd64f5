/*
 * Nova bomb that caches its damage value from the NovaBombDamage mutation on each enable and
 * starts a 1.5 second timer that triggers the Attack animation. Entering enemies are slowed by 0.5
 * and set burning for 3 seconds, and enemy weapons take the cached value as one hit.
 */
using UnityEngine;
using System.Collections;

public class GizmoNovaBomb : Gizmo {

	private const float Duration = 1.5f;
	private const float Slow_Percent = 0.5f;

	private float _dps;
	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		Beast beastScript = GameManager.instance.activeBeastClass;
		_dps = beastScript.GetTotalMutationValue(Mutation.BehaviorType.NovaBombDamage);
		StartCoroutine(DurationRoutine());
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		const float Burn_Duration = 3f;
		enemy.ApplySlow(Slow_Percent, Burn_Duration);
		enemy.ApplyBurning(_dps, Burn_Duration);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(_dps);
	}

	private IEnumerator DurationRoutine() {
		yield return new WaitForSeconds(Duration);
		_animator.SetTrigger("Attack");
	}
}
