/*
 * Blast that plays Fire on each enable and hits entering enemies for three times the cached
 * beast's damage, with a fixed knockback of 100. Enemy weapons take the same damage.
 */
using UnityEngine;

public class GizmoVortexBlast : Gizmo {

	private const float Knockback = 100f;
	private const float Beast_Damage_Multiplier = 3f;

	public float blastDamage {
		get { return _beastScript.damage * Beast_Damage_Multiplier; }
	}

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
		// With no beast cached at enable, the enemy is not hit.
		if (_beastScript == null) {
			return;
		}
		// Both sound arguments use the generic crit clip.
		enemy.TakeDamage(blastDamage, Knockback, 0f, true, true, true, true, false, AudioManager.instance.genericEnemyCritClip, AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(blastDamage);
	}
}
