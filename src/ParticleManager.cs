using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Loads particle prefabs from Resources on first request, caches them per type, spawns pooled
/// copies through ObjectPool and parents each copy under the requested map layer.
/// </summary>
public class ParticleManager : MonoBehaviour {
	/* Sets Up Particles from Prefab, pools them and places them on the requested map layer
	 */
	
		// ParticleType names should match the prefab names after "Particle"
	public 	enum ParticleType {
		/// <summary>
		/// The numbers are explicit and have gaps, so a new member's value depends on where it is
		/// inserted. Each name also forms the prefab resource path, so renaming a member means
		/// renaming its prefab.
		/// </summary>
		None,						// 0. 			None
		BigEnemySplode,	 		    // 1.     Splode from killing very strong enemies
		Hearts,                     // 2.     Green Hearts for healing
		EnergyHit,                  // 3.     Blue Energy Shards for Speed Boost Hit
		IceTrail,                   // 4.     Ice for Ice Trail
		EnemyExplosion,             // 5.     Splode from killing enemies
		SpeedLines,                 // 6.     Speed Lines for expiring boosts
		BloodDeath = 9,				// 9.	  blood gushing from enemy on their death
		FireBurstDirection,			// 10.    fire pouring out of something in a specific direction
		Sparkle = 12,				// 12.    sparkles for enemy spawn (increasing size)
		SparkleOut = 14,			// 14.    sparkles for enemy spawn (decreasing)
		DebrisExplode = 17,			// 17.    split that makes a crumbling effect of whatever child it's attached to
		MiscSparks = 19,			// 19    Different sparks can be set up as this particle
		MiscSparks2,				// 20    Different sparks can be set up as this particle
		BombExplode,				// 21	  Particle Effect for landmine explosion
		DebrisExplodeFull,			// 22    particle split that makes a full size chunk appear (for use in disabling something)
		OrbiterMaster,				// 23    Main controller for the orbiter beast powerx7
		BombExplodeLarge,			// 24    Large version for boss enemies
		IceExplosion,				// 25    For the Ice Beast Power-Up explosion animation
		LowHpBuff,					// 26	 Bruno's gentle healing drip on low hp. buff.
		KnockbackExplosion,			// 27    Moon Knight's Power-Up Explosion animation
		PowerReady,					// 28	 Power Ready buff graphic
		CritUp,						// 29    tech upgrade for crit chance
		DamageUp,					// 30    tech upgrade for damage increase
		TreasureExplosion,			// 31    Crab pop when killed
		CooldownUp,					// 32    tech upgrade for cooldown discount
		IceHit,						// 33    tech upgrade for ice beast
		GoldHit,					// 34    tech upgrade for biobit pickups
		CarnaxBloodNorthPaw,		// 35    blood from Carnax's north-paw swipe
		CarnaxBloodSouthPaw,		// 36    blood from Carnax's south-paw swipe
	}
	
	/// <summary>
	/// Keyed by type. Missing prefabs are stored too, as null, so a failed load is not retried
	/// until CleanUp clears the cache.
	/// </summary>
	private Dictionary<ParticleType, GameObject>        _loadedParticles;
	
	             static ParticleManager             _instance;
	public static ParticleManager instance {  get {return _instance;} }
	
	/// <summary>
	/// The most recently awoken instance becomes the static instance.
	/// </summary>
	void Awake() {
		_instance                         = this;
		GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
		
		_loadedParticles                  = new Dictionary<ParticleType, GameObject>();
	}
	
	void OnDestroy() {
		GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
	}
	
#region Particle Spawning
	
	/// <summary>
	/// None never gets a pool. Other types load their prefab first, which also caches it.
	/// </summary>
	public void CreateParticlePool(ParticleType particleType, int poolSize) {
		if (particleType == ParticleType.None) return;
		
		GameObject particlePrefabToUse = GetParticlePrefab(particleType);
		ObjectPool.CreateOrAdjustPool(particlePrefabToUse, poolSize, true);
	}
	
	/// <summary>
	/// Destroys every pooled copy of each cached prefab, then empties the cache, so the next
	/// request loads the prefab from Resources again.
	/// </summary>
	public void CleanUp() {
		foreach (GameObject particlePrefab in _loadedParticles.Values) {
			ObjectPool.DestroyAll(particlePrefab);
		}
		_loadedParticles.Clear();
	}
	
		// Automatically targets Beast
	public GameObject CreateParticleOnBeast(ParticleType particleType, MapManager.MapLoader mapLoader) {
		// The beast's local position is reused unchanged as a position inside the chosen layer,
		// with no rotation.
		return CreateParticle(particleType, GameManager.instance.activeBeastObject.transform.localPosition, 0.0f, mapLoader);
	}
	
		// Automatically targets a given object
	public GameObject CreateParticleOnObject(ParticleType particleType, GameObject targetObject, MapManager.MapLoader mapLoader) {
		// Only the target's z angle is carried over.
		return CreateParticle(particleType, targetObject.transform.localPosition, targetObject.transform.localRotation.eulerAngles.z, mapLoader);
	}
	
		// Creates and sets up a particle object at localPosition and localRotation of input
	public GameObject CreateParticle(ParticleType particleType, Vector2 localPosition, float zRotation, MapManager.MapLoader mapLoader) {
		
		// Scale is tracked against the map object unless the caller supplies another object.
		return CreateParticle(particleType, localPosition, zRotation, mapLoader, MapManager.instance.gameObject);
		
	}
	
	public 	GameObject CreateParticle(ParticleType particleType, Vector2 localPosition, float zRotation, MapManager.MapLoader mapLoader, GameObject objectForScale, bool autoPlay = true, string sortingLayerName = "Default", int sortingOrder = 0) {
		
		// The layer is resolved here. A null layer makes the next overload return null.
		GameObject parentObject = MapManager.instance.GetLoaderByMapLayer(mapLoader);
		
		return CreateParticle(particleType, localPosition, zRotation, parentObject, objectForScale, autoPlay, sortingLayerName, sortingOrder);
		
	}
	
	public 	GameObject CreateParticle(ParticleType particleType, Vector2 localPosition, float zRotation, GameObject parentObject, GameObject objectForScale, bool autoPlay = true, string sortingLayerName = "Default", int sortingOrder = 0) {
		// None and a missing parent both return null before anything is spawned.
		if (particleType == ParticleType.None) return null;
		if (parentObject == null) return null;
		
		GameObject particlePrefabToUse = GetParticlePrefab(particleType);
		if (particlePrefabToUse == null) {
			Debug.Log("Particle Prefab does not exist: " + particleType);
			return null;
		}
		
		GameObject objParticle = ObjectPool.Spawn(particlePrefabToUse);
		
		objParticle.transform.localScale = Vector3.one;
		ParticleSystem pSys = objParticle.GetComponent<ParticleSystem>();
		if (pSys == null) {
			Debug.LogError("Particle " + objParticle.name + " does not have particle system!");
			return null;
		}
		
		ParticleScaler pScaler = objParticle.GetComponent<ParticleScaler>();
		if (pScaler == null) {
			Debug.LogError("Particle " + objParticle.name + " must have ParticleScaler");
			return null;
		}
		
		// The prefab's own ParticleScaler offset is added to the requested angle, e.g. 90
		// requested plus a 45 offset gives 135.
		Quaternion rotation = Quaternion.Euler (new Vector3(0.0f, 0.0f, zRotation + pScaler.zRotation));
		
		// With worldPositionStays false, the local values set below are used as they are rather
		// than being recomputed to keep the old world pose.
		objParticle.transform.SetParent(parentObject.transform, false);						// Parent
		objParticle.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0.0f); 			// Position
		objParticle.transform.localScale = Vector3.one;										// Scale
		objParticle.transform.localRotation = rotation;									// Rotation
		
		// Sorting
		Renderer rend_particle = pSys.GetComponent<Renderer>();
		if (rend_particle != null) {
			rend_particle.sortingLayerName = sortingLayerName;
			rend_particle.sortingOrder = sortingOrder;
		}
		
		// The scaler is updated right away so the first played frame already has the tracked
		// scale.
		pScaler.SetObjectToTrackScale(objectForScale);
		pScaler.Update();
		
		// Play
		if (autoPlay) {
			// Play(true) also starts child systems. With autoPlay off the system is stopped, and
			// the caller has to start it.
			pSys.Play(true);
		} else {
			pSys.Stop();
		}
		
		return objParticle;
	}
	
	public GameObject GetParticlePrefab(ParticleType particleType)
	{
		if(_loadedParticles.ContainsKey(particleType))
			return _loadedParticles[particleType];
		// The resource path is "Particles/Particle" followed by the enum name, e.g. Hearts becomes
		// "Particles/ParticleHearts". Load returns null when no prefab exists, and that null is
		// cached.
		GameObject newParticlePrefab = Resources.Load<GameObject>("Particles/Particle" + particleType);
		_loadedParticles[particleType] = newParticlePrefab;
		return newParticlePrefab;
	}
#endregion
	
	private void HandleEvent_GameManager_EndGameCleanup() {
		CleanUp();
	}
}
