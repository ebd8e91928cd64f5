/*
 * Mine that reacts to an entering enemy by triggering its Explode animation, waiting 0.12 seconds
 * via EpicUtils.WaitForRealSeconds, then dealing the active beast's SpecialMinesDamage mutation
 * total with knockback 3, spawning a bomb particle and calling FrameEventEndOfTimeline.
 */
using UnityEngine;
using System.Collections;

public class GizmoMine : Gizmo {

	private const float Knockback = 3f;

	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		StartCoroutine(DetonateRoutine(enemy));
	}

	private IEnumerator DetonateRoutine(Enemy enemy) {
		_animator.SetTrigger("Explode");
		yield return new EpicUtils.WaitForRealSeconds(0.12f);
		// Damage is read after the wait, so mutation changes made during the delay count.
		float damage = GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.SpecialMinesDamage);
		enemy.TakeDamage(damage, Knockback, 0, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
		ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
		FrameEventEndOfTimeline();
	}
}
