/*
 * A charge that moves toward a set point at speed 10 and damages each enemy it enters. Init must
 * set the target and damage first.
 */
using UnityEngine;

public class GizmoBugCharge : Gizmo
{
	private const float Move_Speed = 10;
	
	private Vector2 _moveTo;
	private float _damage;
	
	public void Init(Vector2 moveTo, float damage)
	{
		_damage = damage;
		
		_moveTo = moveTo;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// It stops on arrival and does not recycle itself here.
		if ((Vector2) transform.localPosition != _moveTo)
		{
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);
		}
	}
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		// Passes 3 as the knockback argument, with no sounds.
		enemy.TakeDamage(_damage, 3f, 0, true, true, true, true, false, null, null);
	}
}
