/*
 * Orbiter that circles the beast counter-clockwise at distance 8.5 and speed 14. Each enemy it
 * touches is slowed for 3 seconds by the OrbiterSlowPercent total and then damaged, and enemy
 * weapons take the same damage.
 */
using UnityEngine;

public class GizmoOrbiterSlow : Gizmo {
	
	private const float Move_Speed = 14f;
	private const float Orbit_Distance = 8.5f;
	private const float Slow_Duration = 3f;
	private const float Knockback = 0.1f;
	private const bool Counter_Clockwise = true;

	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}

	protected override void Update() {
		bool isOrbiting = false;
		gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out isOrbiting);
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Fire");
		enemy.ApplySlow(GetSlow(), Slow_Duration);
		enemy.TakeDamage(GetDamage(), Knockback, 0f, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(GetDamage());
	}

	/// <summary>
	/// Sums OrbiterSlowDamage and OrbiterMasteryDamage, e.g. 4 + 1 gives 5 per hit.
	/// </summary>
	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSlowDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}

	/// <summary>
	/// Returns the raw mutation total, which is passed unchanged to ApplySlow whatever its scale.
	/// </summary>
	private float GetSlow() {
		return GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSlowPercent);
	}
}
