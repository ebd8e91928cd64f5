/*
 * Shockwave that caches the active beast and plays Fire on each enable. It damages entering
 * enemies and enemy weapons with values scaled from that beast's current stats.
 */
using UnityEngine;

public class GizmoShockwave : Gizmo {

	private const float Beast_Damage_Multiplier = 4f;
	private const float Beast_Knockback_Multiplier = 1.75f;

	private Beast _beastScript;
	private Animator _animator;

	/// <summary>
	/// Read live from the cached beast as damage times 4 and knockback times 1.75, e.g. damage 10
	/// and knockback 2 give 40 and 3.5.
	/// </summary>
	public float shockwaveDamage {
		get { return _beastScript.damage * Beast_Damage_Multiplier; }
	}

	public float shockwaveKnockback {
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
		base.InteractWithEnemyOnEnter(enemy);
		// Skips the enemy hit when no active beast was cached at enable.
		if (_beastScript == null) {
			return;
		}
		enemy.TakeDamage(shockwaveDamage, shockwaveKnockback, 0f, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(shockwaveDamage);
	}
}
