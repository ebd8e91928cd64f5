/*
 * Debris that slows each enemy it enters by the amount and duration from Init, then deals a fixed
 * 50 damage with 1 knockback.
 */
using UnityEngine;

public class GizmoDebris : Gizmo
{
	private const float Attack_Damage = 50;
	private const float Knockback = 1;
	
	private float _slowAmount;
	private float _slowDuration;
	
	#region Init
	
	public void Init(float slowAmount, float slowDuration)
	{
		_slowAmount = slowAmount;
		_slowDuration = slowDuration;
	}
	
	#endregion
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		base.InteractWithEnemyOnEnter(enemy);
		
		// The slow is applied before the damage.
		enemy.ApplySlow(_slowAmount, _slowDuration);
		
		// The third argument is the crit-chance slot, as in the claw weapon.
		enemy.TakeDamage(Attack_Damage, Knockback, 10, true, true, true, true, false, null, null);
	}
}
