/*
 * Base behaviour for pooled enemy projectiles. LinkEnemy ties a weapon to the enemy that fired it,
 * and 2D trigger contacts with beast-tagged or enemy-tagged colliders go to virtual interaction
 * hooks; beast hits are credited through the owner's HitBeast. Player attacks reach it through
 * GetHit, which by default recycles it when destroyOnWeaponCollide is set. Weapons flagged canMiss
 * recycle themselves shortly after each enable. While enabled, a weapon listens for the wave's
 * last kill and clears itself unless isKeptOnWaveOver is set.
 */
using System.Collections;
using UnityEngine;

public abstract class EnemyWeapon : MonoBehaviour
{
	protected const float Spawn_Invincibility_Time = .25f;
	
	public ParticleManager.ParticleType missParticleType;
	
	public ParticleManager.ParticleType hitBeastParticleType;
	public ParticleManager.ParticleType destroyedParticleType;
	public ParticleManager.ParticleType creationParticleType;
	
	public bool reflectOnWeaponCollide;
	public bool destroyOnWeaponCollide;
	public bool destroyOnBeastCollide = true;
	public bool isKeptOnWaveOver;
	
	/// <summary>
	/// Read by orbiting subclasses to choose their turn direction.
	/// </summary>
	public bool isCounterClockwise { get; set; }
	
	public bool canMiss;
	/// <summary>
	/// Holds the running miss timer so that StopMissRoutine can cancel exactly that instance.
	/// </summary>
	private IEnumerator _checkForMissRoutine;
	
	protected GameObject _enemyObj;
	protected Enemy _enemyScript;
	
	#region MonoBehaviour
	
	private void Awake()
	{
		if (canMiss == true)
		{
			_checkForMissRoutine = CheckForMissRoutine();
		}
	}
	
	private void OnEnable()
	{
		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
		
		if (canMiss == true)
		{
			// Stopping before starting ensures a re-enabled pooled weapon never runs two miss
			// timers at once.
			StopMissRoutine();
			StartMissRoutine();
		}
	}
	
	private void OnDisable()
	{
		// Mirrors the subscription in OnEnable, so an inactive pooled weapon does not react to the
		// static event.
		WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
		
		// This runs even when canMiss is false; it is harmless then because the handle stays null.
		StopMissRoutine();
	}
	
	#endregion
	
	#region Routines
	
	private void HandleEvent_WaveManager_LastEnemyKilled()
	{
		if (isKeptOnWaveOver)
		{
			return;
		}
		
		ParticleManager.instance.CreateParticleOnObject(destroyedParticleType, gameObject, MapManager.MapLoader.High);
		
		ObjectPool.Recycle<EnemyWeapon>(this);
	}
	
	/// <summary>
	/// Waits for about 0.05 seconds of accumulated frame time and then misses. OnDisable stops it,
	/// so a weapon disabled earlier never reaches Miss.
	/// </summary>
	private IEnumerator CheckForMissRoutine()
	{
		float elapsedTime = 0;
        while (elapsedTime < .05f)
        {
            elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		Miss();
	}
	
	private void StopMissRoutine()
	{
		if (_checkForMissRoutine != null)
		{
			StopCoroutine(_checkForMissRoutine);
		}
	}
	
	private void StartMissRoutine()
	{
		_checkForMissRoutine = CheckForMissRoutine();
		StartCoroutine(_checkForMissRoutine);
	}
	
	private void Miss()
	{
		if (missParticleType != ParticleManager.ParticleType.None)
		{
			ParticleManager.instance.CreateParticleOnObject(missParticleType, gameObject, MapManager.MapLoader.High);
		}
		
		ObjectPool.Recycle(gameObject);
	}
	
	#endregion
	
	#region 
	
	/// <summary>
	/// Must be called before any beast contact; otherwise InteractWithBeast only logs and returns.
	/// </summary>
	public void LinkEnemy(GameObject enemyObj)
	{
		_enemyObj = enemyObj;
		_enemyScript = _enemyObj.GetComponent<Enemy>();
	}
	
	#endregion
	
	#region Collisions
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag(Constants.ObjectTag.Beast.ToString()))
		{
			InteractWithBeast(other.gameObject.GetComponent<Beast>());
		}
		else if (other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString()))
		{
			InteractWithEnemy(other.gameObject.GetComponent<Enemy>());
		}
	}

    public virtual void CustomSpawnLogic()
    {
		if (creationParticleType != ParticleManager.ParticleType.None)
		{
			ParticleManager.instance.CreateParticleOnObject(creationParticleType, gameObject, MapManager.MapLoader.High);
		}
    }

    public virtual void GetHit(float damage)
    {
		// Forwards with zero crit chance.
		GetHit(damage, 0);
    }
	
	public virtual void GetHit(float damage, float critChance)
	{
		// When destroyOnWeaponCollide is false, this base version ignores the hit entirely.
		if (destroyOnWeaponCollide == true)
		{
			if (destroyedParticleType != ParticleManager.ParticleType.None)
			{
				ParticleManager.instance.CreateParticleOnObject(destroyedParticleType, gameObject, MapManager.MapLoader.High);
				// The hit sound is nested inside the particle check, so a weapon with no destroyed
				// particle is recycled silently.
				AudioManager.instance.PlaySound(AudioManager.instance.genericWeaponHitClip, 1.0f, 1.0f, .8f, 1.2f);
			}
			
			ObjectPool.Recycle(gameObject);
		}
	}
	
	protected virtual void InteractWithBeast(Beast beast)
	{
		if (_enemyScript == null)
		{
			Debug.Log("Enemy script null!");
			return;
		}
		
		// Damage to the beast is dealt by the owning enemy, not by the weapon itself.
		_enemyScript.HitBeast(beast);
        
        if (hitBeastParticleType != ParticleManager.ParticleType.None)
        {
			ParticleManager.instance.CreateParticleOnObject(hitBeastParticleType, gameObject, MapManager.MapLoader.High);
        }
		
		if (destroyOnBeastCollide == true)
		{
			ObjectPool.Recycle(gameObject);
		}
	}

    protected virtual void InteractWithEnemy(Enemy enemy)
    {
    }

	public void StartSpawnInvincibility()
	{
		StartCoroutine(StartSpawnInvincibilityRoutine());
	}
	
	/// <summary>
	/// The collider is off for 0.25 seconds, so the weapon can register no contacts right at its
	/// spawn point.
	/// </summary>
	public IEnumerator StartSpawnInvincibilityRoutine()
	{
		gameObject.GetComponent<Collider2D>().enabled = false;
		yield return new WaitForSeconds(Spawn_Invincibility_Time);
		gameObject.GetComponent<Collider2D>().enabled = true;
	}
	
	#endregion
}
