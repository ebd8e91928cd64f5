/*
 * Wormhole that strikes one entering enemy for 300 damage, then ignores enemies until its
 * WormholeCooldown mutation total counts down in Update. The countdown runs only while the beast's
 * timers run, and when it ends the wormhole plays Open and is ready again.
 */
using UnityEngine;

public class GizmoWormhole : Gizmo {

	private const float Attack_Damage = 300f;

	// SCRIPT VARIABLES
	private float _currentCooldown;
	private float _mutationCooldown;
	// COMPONENTS
	private Animator _animator;
	// TEMP SCRIPT MANAGERS
	private Beast _activeBeast;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_activeBeast = GameManager.instance.activeBeastClass;
		_currentCooldown = 0f;
	}

	protected override void Update() {
		base.Update();
		if (_activeBeast == null) {
			return;
		}
		if (_activeBeast.areBeastTimersStopped) {
			return;
		}
		if (_currentCooldown > 0f) {
			_currentCooldown -= Time.deltaTime;
			if (_currentCooldown <= 0f) {
				_animator.SetTrigger("Open");
			}
		}
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		// The wormhole is ready when the cooldown is 0 or below; OnEnable sets it to 0, so each
		// fresh enable starts ready.
		if (_currentCooldown > 0f) {
			return;
		}
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Attack");
		enemy.TakeDamage(Attack_Damage, 0.5f, 100f, true, true, true, false, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
		_currentCooldown = _activeBeast.GetTotalMutationValue(Mutation.BehaviorType.WormholeCooldown);
	}
}
