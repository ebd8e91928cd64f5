/*
 * A burning aura: entering enemies are slowed and set burning for three seconds, and enemy weapons
 * take its dps as one hit.
 */
using UnityEngine;

public class GizmoFireAura : Gizmo
{
	private float _dps;
	private float _slowPercent;
	
	#region Init
	
	public void Init(float dps, float slowPercent)
	{
		_dps = dps;
		_slowPercent = slowPercent;
	}
	
	#endregion
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		// Both effects depend on the slow value, so an aura with zero slow applies no burning
		// either.
		if (_slowPercent > 0)
        {
            enemy.ApplySlow(_slowPercent, 3f);
            enemy.ApplyBurning(_dps, 3f);
        }
	}
	
	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(_dps);
	}
}
