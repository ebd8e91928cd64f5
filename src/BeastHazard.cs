/*
 * Defines a five-health beast whose power has zero duration: it only shakes the map and spawns a
 * shockwave gizmo at the beast after the base power logic.
 */
using UnityEngine;

public class BeastHazard : Beast
{
	protected override void InitStats()
	{
		maxHealth = 5;
		startingDamage = 100f;
		basePowerCooldown = 20f;
		powerDuration = 0f;
		knockback = 2f;
	}

	protected override void BeastPower()
	{
		base.BeastPower();
		MapManager.instance.Shake(1f, 0.75f, 0.45f);

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Shockwave);
		MapManager.instance.ParentObjectToLoaderAtBeast(beastWeapon, MapManager.MapLoader.Gizmo);
	}

    public override BeastManager.BeastType beastType
    {
        get
        {
            return BeastManager.BeastType.BioHazard;
        }
    }
}
