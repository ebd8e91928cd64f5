/*
 * A beam that fires its animation on every enable and damages enemies and enemy weapons it enters
 * with the damage given to Init.
 */
using UnityEngine;

public class GizmoCarnaxJrBeam : Gizmo
{
	private const float Knockback = 2;
	
	private float _damage;
	
	private Animator _animator;
	
	#region MonoBehaviour
	
	protected override void Awake()
	{
		base.Awake();
		
		_animator = GetComponent<Animator>();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Triggered on each enable rather than in Awake, so a reused pooled beam fires again.
		_animator.SetTrigger("Fire");
	}
	
	#endregion
	
	#region Init
	
	public void Init(float damage)
	{
		_damage = damage;
	}
	
	#endregion
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		base.InteractWithEnemyOnEnter(enemy);
		
		enemy.TakeDamage(_damage, Knockback, 0, true, true, true, true, false, AudioManager.instance.genericEnemyCritClip, AudioManager.instance.genericEnemyCritClip);
	}
	
	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		// The one-argument GetHit gives enemy weapons this damage with zero crit.
		enemyWeapon.GetHit(_damage);
	}
}
