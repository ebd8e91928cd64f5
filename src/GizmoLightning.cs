/*
 * A lightning strike. After a 0.02-second delay it enables its collider and draws a bolt from the
 * top of the screen to itself. It then plays a sound and particle, and it recycles 0.4 seconds
 * later. Each enemy hit takes 150 damage and raises the static onLightningHit event.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;
using System.Collections;

public class GizmoLightning : Gizmo
{
	public delegate void HitEnemyEvent();
	
	private const float Knockback = 1;
	private const float Attack_Damage = 150;
	
	private const float Duration_Seconds = .4f;
	
	private CircleCollider2D _collider;
	
	/// <summary>
	/// Static, so listeners hear hits from every strike.
	/// </summary>
	public static HitEnemyEvent onLightningHit;

	#region MonoBehaviour
	
	protected override void Awake()
	{
		base.Awake();
		
		_collider = GetComponent<CircleCollider2D>();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Off until the strike delay passes, so pooled reuse cannot hit enemies before the bolt
		// appears.
		_collider.enabled = false;
		
		StartCoroutine(StrikeRoutine());
	}
	
	#endregion
	
	protected override void InteractWithEnemyOnEnter(Enemy enemy)
	{
		base.InteractWithEnemyOnEnter(enemy);
		
		enemy.TakeDamage(Attack_Damage, Knockback, 50, true, true, true, true, false, null, null);
		
		if (onLightningHit != null)
		{
			onLightningHit();
		}
	}
	
	private IEnumerator StrikeRoutine()
	{
		yield return new WaitForSeconds(.02f);
		
		_collider.enabled = true;
		
		// The bolt starts above the strike's own side. On a 1000-pixel-wide screen, a strike at
		// positive x starts between 650 and 1000, and any other strike starts between 0 and 350.
		float screenWidthFraction = transform.position.x > 0 ?
			EpicRandom.Range(.65f, 1f) :
			EpicRandom.Range(0f , .35f);
		Vector3 topScreenPoint = new Vector3(Screen.width * screenWidthFraction, Screen.height, 0);
        Vector3 topWorldPoint = Camera.main.ScreenToWorldPoint(topScreenPoint);
		// Keeps the strike's own z, so the bolt lies in its plane rather than at the camera's
		// depth.
		topWorldPoint = new Vector3(topWorldPoint.x, topWorldPoint.y, transform.position.z);
		
        LightningManager.instance.Source = topWorldPoint;
        LightningManager.instance.Destination = transform.position;
        LightningManager.instance.CallLightning();
		
		AudioManager.instance.PlaySound(AudioManager.instance.lightningClip);
		
        ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.EnergyHit, transform.localPosition, 0, MapManager.MapLoader.Low);
        
        yield return new WaitForSeconds(Duration_Seconds);
		
		ObjectPool.Recycle(gameObject);
	}
}
