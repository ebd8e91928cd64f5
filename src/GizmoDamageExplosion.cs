/*
 * An explosion that damages each enemy it enters with the Init damage, 2 knockback and a random
 * hit sound.
 */
using UnityEngine;

public class GizmoDamageExplosion : Gizmo
{
	private float _damage;
	
	#region Init
	
	public void Init(float damage)
	{
		_damage = damage;
	}
	
	#endregion
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		enemy.TakeDamage(_damage, 2f, 0, true, true, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
	}
}
