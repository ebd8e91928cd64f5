/*
 * Spawned mantis that waits for the beast's power event, then plays Attack, pauses 0.68 seconds to
 * hatch, and walks toward the target set by Init, recycling itself on arrival. Contact damage to
 * enemies and weapons is three times the damage of the beast cached on enable.
 */
using UnityEngine;
using System.Collections;

public class GizmoToxicMantisSpawn : Gizmo {

	private const float Move_Speed = 10f;
	private const float Damage_Multiplier = 3f;
	private const float Knockback = 2.5f;
	private const float Hatch_Duration = 0.68f;

	private Vector2 _moveTo;
	// MONOBEHAVIOURS
	private Animator _animator;
	// SCRIPT MANAGERS
	private Beast _beastScript;

	public void Init(Vector2 moveTo) {
		_moveTo = moveTo;
	}

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		_beastScript = GameManager.instance.activeBeastClass;
		// Subscribed on enable and removed on disable, so only active spawns respond to the power
		// event.
		Beast.onBeastPower += HandleEvent_BeastPower;
	}

	protected override void OnDisable() {
		base.OnDisable();
		Beast.onBeastPower -= HandleEvent_BeastPower;
	}

	private void HandleEvent_BeastPower() {
		_animator.SetTrigger("Attack");
		StartCoroutine(DelayedMovementRoutine());
	}

	private IEnumerator DelayedMovementRoutine() {
		yield return new WaitForSeconds(Hatch_Duration);
		// Takes one step per frame until the position equals the target exactly; deactivating the
		// GameObject first stops the coroutine.
		while ((Vector2)transform.localPosition != _moveTo) {
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);
			yield return null;
		}
		ObjectPool.Recycle(gameObject);
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		enemy.TakeDamage(_beastScript.damage * Damage_Multiplier, Knockback, 0f, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		enemyWeapon.GetHit(_beastScript.damage * Damage_Multiplier);
	}
}
