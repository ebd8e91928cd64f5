/*
 * Pool that is open for 10 seconds, then closed for the WeaknessPoolCooldown mutation total, then
 * open again. The cycle advances in FixedUpdate only while the beast's timers run. Enemies
 * entering while it is open get a 3 second weakness debuff.
 */
using UnityEngine;

public class GizmoWeaknessPool : Gizmo {

	private const float Pool_Duration = 10f;
	private const float Weakness_Debuff_Duration = 3f;

	private float _currentDuration;
	private float _currentCooldown;
	private Animator _animator;
	private Beast _activeBeast;

	protected override void Awake() {
		base.Awake();
		_animator = gameObject.GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_activeBeast = GameManager.instance.activeBeastClass;
		// Each enable restarts the pool in the open state with a full 10 seconds.
		_currentCooldown = 0f;
		_currentDuration = Pool_Duration;
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();
		if (_activeBeast == null) {
			return;
		}
		if (_activeBeast.areBeastTimersStopped) {
			return;
		}
		if (_currentDuration > 0f) {
			_currentDuration -= Time.fixedDeltaTime;
			if (_currentDuration <= 0f) {
				_animator.SetTrigger("Close");
				_currentCooldown = _activeBeast.GetTotalMutationValue(Mutation.BehaviorType.WeaknessPoolCooldown);
			}
		} else if (_currentCooldown > 0f) {
			_currentCooldown -= Time.fixedDeltaTime;
			if (_currentCooldown <= 0f) {
				_animator.SetTrigger("Open");
				_currentDuration = Pool_Duration;
			}
		}
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		// Weakness is applied only while the pool is open.
		if (_currentDuration > 0f) {
			enemy.ApplyWeakness(Weakness_Debuff_Duration);
		}
	}
}
