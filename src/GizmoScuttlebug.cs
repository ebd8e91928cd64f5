/*
 * Projectile that walks at speed 7.5 toward the target given to Init and damages enemies and enemy
 * weapons it touches with Init's damage. It recycles itself once it lands exactly on the target.
 */
using UnityEngine;

public class GizmoScuttlebug : Gizmo {

	private const float Move_Speed = 7.5f;
	private const float Knockback = 2f;
	// SCRIPT SETUP
	private float _damage;
	private Vector2 _moveTo;

	/// <summary>
	/// The spawner must call this on each use, since these private fields are not reset on enable
	/// and would keep values from a previous pooled use.
	/// </summary>
	public void Init(float damage, Vector2 moveTo) {
		_damage = damage;
		_moveTo = moveTo;
	}

	protected override void Update() {
		base.Update();
		gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);
		if ((Vector2)transform.localPosition == _moveTo) {
			ObjectPool.Recycle(gameObject);
		}
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		enemy.TakeDamage(_damage, Knockback, 0f, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(_damage);
	}
}
