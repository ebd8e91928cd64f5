/*
 * Baby Yeti beast whose power places a yeti ice gizmo at the beast and marks the power active.
 * After powerDuration seconds it clears the flag and returns the gizmo to the object pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeastYeti : Beast {
	/*========================================================
	 * ABILITY: BABY YETI
	 * - Conjures ice on the battlefield
	 * - Ice remains on the battlefield for 3 seconds
	 * - Every 25 seconds
	 ========================================================*/
	public BeastYeti() { }

	#region Base Class Overrides
	protected override void InitStats() {
		maxHealth = 4;
		startingDamage = 100f;
		basePowerCooldown = 25f;
		powerDuration = 3f;
		knockback = 1.75f;
	}
	public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.BabyYeti; } }
	protected override void BeastPower() {
		base.BeastPower();

		GameObject gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.YetiIce);
		MapManager.instance.ParentObjectToLoaderAtBeast(gizmo, MapManager.MapLoader.Gizmo);
		// Set once the gizmo exists and cleared only by the coroutine, so the flag spans the ice's
		// lifetime.
		isPowerActive = true;
		StartCoroutine(DelayedDestroyPowerGizmo(gizmo));
	}
	#endregion
	#region Private Functions

	private IEnumerator DelayedDestroyPowerGizmo(GameObject gizmo) {
		// WaitForSeconds uses scaled time, so the 3-second duration from InitStats counts game
		// time and stretches while time is slowed or paused.
		yield return new WaitForSeconds(powerDuration);
		isPowerActive = false;
		ObjectPool.Recycle(gizmo);
	}
	#endregion
}
