/*
 * Orbiter that circles the beast clockwise at distance 8.5 and speed 15 and poisons each enemy it
 * touches for 2 seconds. The poison amount is the sum of the OrbiterPoisonDamage and
 * OrbiterMasteryDamage totals.
 */
using UnityEngine;

public class GizmoOrbiterPoison : Gizmo {

	private const float Move_Speed = 15f;
	private const float Orbit_Distance = 8.5f;
	private const float Poison_Duration = 2f;
	private const bool Counter_Clockwise = false;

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
		// No direct damage is dealt on contact; all harm to the enemy comes through ApplyPoison.
		enemy.ApplyPoison(GetDamage(), Poison_Duration);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		// Enemy weapons take a fixed 1 damage, not the mutation-based value.
		enemyWeapon.GetHit(1f);
	}

	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterPoisonDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}
}
