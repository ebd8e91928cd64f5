/*
 * A blast that moves straight out from the beast by five units at speed 15, hits enemies along the
 * way, and recycles on arrival.
 */
using UnityEngine;

public class GizmoMaxHpBlast : Gizmo
{
	private const float Range = 5;
	private const float Move_Speed = 15;
	
	private const float Knockback = .5f;
	
	private Vector2 _moveTo;
	private float _damage;
	
	/// <summary>
	/// Must be called after the blast is placed, because the target is derived from its current
	/// distance. At distance 2 the blast travels out to 7.
	/// </summary>
	public void Init(float damage)
	{
		_damage = damage;
		
		float distance = gameObject.GetCurrentDistanceFromBeast(Vector2.zero);
		_moveTo = gameObject.GetPointAtDistanceFromBeast(distance + Range, Vector2.zero);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if ((Vector2) transform.localPosition != _moveTo)
		{
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);
		}
		else
		{
			// Reaching the target point ends the blast.
			ObjectPool.Recycle(gameObject);
		}
	}
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		enemy.TakeDamage(_damage, Knockback, 0, true, true, true, true, false, null, null);
	}
}
