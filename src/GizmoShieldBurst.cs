/*
 * Burst that plays its Fire animation on each enable and hits entering enemies for a fixed 10
 * damage with knockback 4; enemy weapons take 10 as well.
 */
using UnityEngine;

public class GizmoShieldBurst : Gizmo {

	private const float Burst_Damage = 10f;
	private const float Burst_Knockback = 4f;

	private Beast _beastScript;
	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_beastScript = GameManager.instance.activeBeastClass;
		_animator.SetTrigger("Fire");
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		// The cached beast only gates the hit; none of its stats are used, so damage stays fixed.
		if (_beastScript == null) {
			return;
		}
		enemy.TakeDamage(Burst_Damage, Burst_Knockback, 0f, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(Burst_Damage);
	}
}
