/*
 * Orbiter that circles the beast clockwise at distance 7.5 and speed 12. Each enemy it enters
 * takes its damage with 0.1 knockback and hit sounds, and enemy weapons are hit for the same
 * amount. Nothing here recycles it on contact.
 */
using UnityEngine;

public class GizmoOrbiterNormal : Gizmo {

	private const float Move_Speed = 12f;
	private const float Orbit_Distance = 7.5f;
	private const bool Counter_Clockwise = false;
	private const float Knockback = 0.1f;

	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}
	
	protected override void Update() {
		// base.Update is not called, so only orbit movement runs each frame.
		bool isOrbiting = false;
		gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out isOrbiting);
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Fire");
		enemy.TakeDamage(GetDamage(), Knockback, 0f, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(GetDamage());
	}

	/// <summary>
	/// Sums the OrbiterNormalDamage and OrbiterMasteryDamage totals, read again on every hit.
	/// </summary>
	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterNormalDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}
}
