/*
 * A missile that flies at the beast and can be turned back by a player hit. Spawn logic aims it at
 * the beast's position at that moment. GetHit reverses it to a point 15 units out at higher speed,
 * and only a reversed missile damages enemies it touches. A reversed missile recycles itself when
 * it reaches that point.
 */
using UnityEngine;

public class EnemyWeaponStraightMissile : EnemyWeapon
{
	private const float Starting_Speed = 5.00f;
	private const float Reflected_Speed = 12.00f;
	
	private const float Damage_To_Enemy = 200;
	
	private bool _hasBeenReflected;
	
	private Vector3 _moveTo;
	private float _currentSpeed;
	
	#region EnemyWeapon
	
	public override void CustomSpawnLogic()
    {
		base.CustomSpawnLogic();
		
		_currentSpeed = Starting_Speed;
		// Captured once, so the missile flies in a straight line and does not track later beast
		// movement.
		_moveTo = MapManager.instance.beastLocalPosition;
		_hasBeenReflected = false;
	}
	
	#endregion
	
	#region MonoBehaviour
	
	private void Update()
	{
		gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, _currentSpeed);
		
		// Unity's Vector3 equality allows a tiny tolerance. The check is gated on reflection, so
		// an unreflected missile reaching its target relies on the beast collision instead.
		if (_hasBeenReflected == true && transform.localPosition == _moveTo)
		{
			ObjectPool.Recycle(gameObject);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Overrides the base entirely, so destroyOnWeaponCollide has no effect here. A second hit
	/// simply recomputes the outward point.
	/// </summary>
	public override void GetHit(float damage, float critChance)
	{
		_moveTo = gameObject.GetPointAtDistanceFromBeast(15, Vector2.zero);
		_hasBeenReflected = true;
		_currentSpeed = Reflected_Speed;
		
		gameObject.FaceAwayFromBeast(Vector2.zero);
	}
	
	protected override void InteractWithEnemy(Enemy enemy)
	{
		if (_hasBeenReflected == false)
		{
			return;
		}
		
		// Opens the final boss to this one hit, then closes it again right after.
		if (enemy.enemyType == EnemyManager.EnemyType.FinalBoss)
		{
			((EnemyFinalBoss) enemy).canTemporarilyTakeDamage = true;
		}
		
		enemy.TakeDamage(Damage_To_Enemy, 0, 0, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
		
		if (enemy.enemyType == EnemyManager.EnemyType.FinalBoss)
		{
			((EnemyFinalBoss) enemy).canTemporarilyTakeDamage = false;
		}
		
		// Enemy hits reuse the beast-hit particle and destroyOnBeastCollide settings.
		if (hitBeastParticleType != ParticleManager.ParticleType.None)
		{
			ParticleManager.instance.CreateParticleOnObject(hitBeastParticleType, gameObject, MapManager.MapLoader.High);
		}
		
		if (destroyOnBeastCollide == true)
		{
			ObjectPool.Recycle(gameObject);
		}
	}
}
