using UnityEngine;

/// <summary>
/// Base of the pooled gizmos. Trigger hits are routed by tag to the two Interact methods, and the
/// gizmo goes back to the pool at the end of its timeline, or on the next beast power when
/// doesDestroySelfOnSpecial is set.
/// </summary>
public abstract class Gizmo : MonoBehaviour {

	/// <summary>
	/// Recycled when the beast uses its power again, so the gizmos a power spawns replace the ones
	/// from the power before. Cleared on every enable; a subclass sets it after base.OnEnable.
	/// </summary>
	public bool doesDestroySelfOnSpecial { get; protected set; }

	#region MonoBehaviour

	protected virtual void Awake() {
	}

	/// <summary>
	/// Subscribed only while enabled, so pooled gizmos sitting disabled ignore the beast power.
	/// </summary>
	protected virtual void OnEnable() {
		doesDestroySelfOnSpecial = false;
		Beast.onBeastPower += HandleEvent_Beast_Power;
	}

	protected virtual void OnDisable() {
		Beast.onBeastPower -= HandleEvent_Beast_Power;
	}

	protected virtual void Update() {
	}

	protected virtual void FixedUpdate() {
	}

	#endregion

	#region Callbacks

	/// <summary>
	/// End of timeline frame event signal; also called from code once a one-shot gizmo is done.
	/// </summary>
	public void FrameEventEndOfTimeline() {
		ObjectPool.Recycle(gameObject);
	}

	#endregion

	#region Collisions

	private void OnTriggerEnter2D(Collider2D other) {
		// Colliders with any other tag are ignored.
		if (other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString())) {
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			InteractWithEnemyOnEnter(enemy);
		}
		else if (other.gameObject.CompareTag(Constants.ObjectTag.EnemyWeapon.ToString())) {
			EnemyWeapon eWeapon = other.gameObject.GetComponent<EnemyWeapon>();
			InteractWithEnemyWeaponOnEnter(eWeapon);
		}
	}

	protected virtual void InteractWithEnemyOnEnter(Enemy enemy) {
	}

	protected virtual void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
	}

	#endregion

	#region Events

	private void HandleEvent_Beast_Power() {
		if (doesDestroySelfOnSpecial) {
			ObjectPool.Recycle(gameObject);
		}
	}

	#endregion
}
