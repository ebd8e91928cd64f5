/*
 * Blast that scales from the beast cached on enable and plays Fire each time. Entering enemies
 * take 0.1 times the beast's damage with 1.2 times its knockback, and enemy weapons take the same
 * damage.
 */
using UnityEngine;

public class GizmoToxicMantisBlast : Gizmo {

	private const float Beast_Damage_Multiplier = 0.1f;
	private const float Beast_Knockback_Multiplier = 1.2f;

	private Beast _beastScript;
	private Animator _animator;

	private float damage {
		get { return _beastScript.damage * Beast_Damage_Multiplier; }
	}

	private float knockback {
		get { return _beastScript.knockback * Beast_Knockback_Multiplier; }
	}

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
		// Without a cached beast, the enemy is not hit.
		if (_beastScript == null) {
			return;
		}
		enemy.TakeDamage(damage, knockback, 0f, true, true, true, true);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(damage);
	}
}
