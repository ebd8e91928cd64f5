/*
 * Ice that spins at 180 degrees per second, restarting from 0 on each enable, and deals 10 damage
 * to entering enemies and enemy weapons. Each enemy that survives the hit is frozen for 7.5
 * seconds.
 */
using UnityEngine;

public class GizmoYetiIce : Gizmo {

	private const float Initial_Damage = 10f;
	private const float Enemy_Freeze_Duration = 7.5f;
	private const float Rotation_Degrees_Per_Second = 180f;

	private float _zRotation;

	protected override void OnEnable() {
		base.OnEnable();
		_zRotation = 0f;
	}

	protected override void Update() {
		base.Update();
		_zRotation += Rotation_Degrees_Per_Second * Time.deltaTime;
		gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _zRotation));
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		enemy.TakeDamage(Initial_Damage, 0f, 0f, true, true, true, false);
		// Health is checked right after TakeDamage, so only enemies the 10 damage did not kill get
		// frozen.
		if (enemy.health > 0f) {
			enemy.ApplyFreeze(Enemy_Freeze_Duration);
		}
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(Initial_Damage);
	}
}
