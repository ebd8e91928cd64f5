/*
 * Orbiter that circles the beast counter-clockwise at distance 7, with a speed that grows with the
 * beast's combo count. On contact it damages enemies and enemy weapons with the OrbiterSpeedDamage
 * plus OrbiterMasteryDamage total.
 */
using UnityEngine;

public class GizmoOrbiterSpeed : Gizmo {

	private const float Base_Move_Speed = 5f;
	private const float Move_Speed_Per_Combo = 0.75f;
	private const float Max_Move_Speed = 25f;
	private const float Orbit_Distance = 7f;
	private const bool Counter_Clockwise = true;
	private const float Knockback = 0.1f;

	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}

	protected override void Update() {
		// Recomputed every frame as 5 plus 0.75 per combo, clamped to 5..25. Combo 10 gives 12.5,
		// and combo 30 gives 27.5, capped at 25. The lower bound holds the speed at 5 even for a
		// negative combo count.
		float orbitSpeed = Base_Move_Speed + GameManager.instance.activeBeastClass.comboCount * Move_Speed_Per_Combo;
		orbitSpeed = Mathf.Clamp(orbitSpeed, Base_Move_Speed, Max_Move_Speed);
		bool isOrbiting = false;
		gameObject.RotateAroundBeast(orbitSpeed, Counter_Clockwise, Orbit_Distance, false, false, out isOrbiting);
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Fire");
		enemy.TakeDamage(GetDamage(), Knockback, 0f, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(GetDamage());
	}

	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSpeedDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}
}
