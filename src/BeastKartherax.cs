/*
 * Configures a beast with an uninterruptable, zero-duration power. Its first power frame event
 * spawns a vortex gizmo and its second spawns a vortex blast gizmo. Each gizmo is parented to the
 * gizmo loader at the beast's position.
 */
using UnityEngine;

public class BeastKartherax : Beast {
	public BeastKartherax() { }

	#region Base Class Overrides
	protected override void InitStats() {
		maxHealth = 4;
		startingDamage = 100f;
		basePowerCooldown = 20f;
		powerDuration = 0;
		knockback = 1.75f;
		powerType = PowerType.Uninterruptable;
	}
	public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.Kartherax; } }


	public override void FrameEventPower1() {
		// The base handling runs before the vortex is spawned.
		base.FrameEventPower1();

		// vortex
		GameObject gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Vortex);
		MapManager.instance.ParentObjectToLoaderAtBeast(gizmo, MapManager.MapLoader.Gizmo);
	}
	public override void FrameEventPower2() {
		base.FrameEventPower2();

		// vortex blast
		GameObject gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.VortexBlast);
		MapManager.instance.ParentObjectToLoaderAtBeast(gizmo, MapManager.MapLoader.Gizmo);
	}




	#endregion
	#region Private Functions
	#endregion
}
