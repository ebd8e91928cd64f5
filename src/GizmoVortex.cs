/*
 * Vortex that plays its Fire animation on each enable and calls ApplySuck on every enemy that
 * enters it.
 */
using UnityEngine;

public class GizmoVortex : Gizmo {

	// COMPONENTS
	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_animator.SetTrigger("Fire");
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		enemy.ApplySuck();
	}
}
