/*
 * Blast that, like the shockwave, scales from the beast cached at enable, but with multipliers of
 * 0.1 for damage and 1.2 for knockback. For example, beast damage 10 gives 1 damage per enemy or
 * weapon hit.
 */
using UnityEngine;

public class GizmoSteamBlast : Gizmo {

	private const float Beast_Damage_Multiplier = 0.1f;
	private const float Beast_Knockback_Multiplier = 1.2f;

	private Beast _beastScript;
	private Animator _animator;

	public float steamBlastDamage {
		get { return _beastScript.damage * Beast_Damage_Multiplier; }
	}

	public float steamBlastKnockback {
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
		if (_beastScript == null) {
			return;
		}
		// Calls TakeDamage with only seven arguments and passes no sound clips.
		enemy.TakeDamage(steamBlastDamage, steamBlastKnockback, 0f, true, true, true, true);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(steamBlastDamage);
	}
}
