/*
 * Loads beast prefabs from Resources by enum name and instantiates battle beasts together with the
 * object pools their abilities need. Battle prefabs are loaded again on every call. Preview
 * prefabs are cached in a dictionary, pooled, spawned through ObjectPool, and destroyed together
 * by DestroyBeastPreviews, which also empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BeastManager : MonoBehaviour
{

	public static BeastManager instance{
		get{ return _instance; }
	}

	//CONSTANTS
	public enum BeastType 
	{
		/// <summary>
		/// These values are the integer keys that BeastDataManager and its save dictionaries use,
		/// so renumbering a member changes those keys.
		/// </summary>
		BioHazard = 1, 
		Salamancer = 2, 
		BionicBunny = 3, 
		BabyYeti = 4, 
		Kartherax = 5,
		ToxicMantis = 6,
		CarnaxJr = 7,
	};

	private Dictionary<BeastType, GameObject> _loadedBeastPreviews;

	private static BeastManager _instance;
	void Awake()
	{
		_instance = this;
		_loadedBeastPreviews = new Dictionary<BeastType, GameObject>();
	}

	//Returns the appropriate beast prefab or null depending on what is selected
	public GameObject GetBeastPrefab(BeastType beastType)
	{
		// The path comes from the enum name; for example BabyYeti becomes
		// "Beasts/Battle/BeastBabyYeti", so renaming a member changes which asset is loaded.
		string beastPath = "Beasts/Battle/Beast" + beastType.ToString();
		return Resources.Load<GameObject>(beastPath);
	}

	public GameObject GetBeastPreviewPrefab(BeastType beastType)
	{
		//Get the preview prefab from the cached preview prefabs
		if (_loadedBeastPreviews.ContainsKey(beastType)){
			return _loadedBeastPreviews[beastType];
		}

		//If its not cached, cache it
		string previewPath = "Beasts/Preview/BeastPreview"+ beastType.ToString();
		GameObject previewPrefab = Resources.Load<GameObject>(previewPath);
		_loadedBeastPreviews[beastType] = previewPrefab;

		return previewPrefab;
	}

	public GameObject CreateBeast(BeastType beastType)
	{
		GameObject beastPrefab = GetBeastPrefab(beastType);

		if (beastPrefab != null)
		{
			GameObject newBeast = Instantiate(beastPrefab);

			// A wrong tag is corrected here and logged rather than rejected.
			if(newBeast.tag != Constants.ObjectTag.Beast.ToString()){
				Debug.LogWarning("New Beast was not tagged - Autotagging! " + newBeast.name);
				newBeast.tag = Constants.ObjectTag.Beast.ToString();
			}

			newBeast.transform.localScale = Vector3.one;

			// The prefab must carry a Beast component; without one, reading beast.weaponType
			// throws.
			Beast beast = newBeast.GetComponent<Beast>();
			//Create In-Battle prefabs
			ObjectPool.CreatePool(WeaponManager.instance.GetBeastWeaponPrefab(beast.weaponType), 1);

			// Every BeastType has a case that creates its ability pools, each with a fixed size. A
			// new type would get only the weapon pool until it has a case here.
			switch(beastType)
			{
				case BeastType.BioHazard:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Shockwave, 1);
					break;
				case BeastType.Salamancer:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.FireAura, 1);
					StatusEffectManager.instance.CreateEffectPool(Enemy.StatusEffect.Burning, 4);
					break;
				case BeastType.BionicBunny:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.SteamBlast, 1);
					break;
				case BeastType.BabyYeti:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.YetiIce, 1);
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.FrozenIce, 4);
					ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.IceExplosion, 1);
					StatusEffectManager.instance.CreateEffectPool(Enemy.StatusEffect.Freeze, 4);
					break;
				case BeastType.Kartherax:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Vortex, 1);
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.VortexBlast, 1);
					StatusEffectManager.instance.CreateEffectPool(Enemy.StatusEffect.Suck, 4);
					break;
				case BeastType.ToxicMantis:
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.ToxicMantisBlast, 1);
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.ToxicMantisSpawn, 4);
					break;
				case BeastType.CarnaxJr:
					ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.IceHit, 4);
					ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.GoldHit, 4);
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.CarnaxJrAura, 1);
					GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.CarnaxJrBeam, 4);
					StatusEffectManager.instance.CreateEffectPool(Enemy.StatusEffect.Stasis, 4);

					break;
			}

			return newBeast;
		}
		else
		{
			return null;
		}
	}


	public void PreloadBeastPreviews()
	{
		// Walks every enum value, so one preview prefab per type is loaded, cached and pooled.
		BeastType[] Beasts = (BeastType[])System.Enum.GetValues(typeof(BeastType));
		foreach(BeastType type in Beasts)
		{
			ObjectPool.CreatePool(GetBeastPreviewPrefab(type), 1);
		}
	}
	public GameObject CreateBeastPreview(BeastType beastType)
	{
		GameObject previewPrefab = GetBeastPreviewPrefab(beastType);
		
		if (previewPrefab != null)
		{
			// Unlike CreateBeast, previews come from ObjectPool.Spawn instead of Instantiate.
			GameObject newBeast = ObjectPool.Spawn(previewPrefab);
			newBeast.transform.localScale = Vector3.one;
			return newBeast;
		}
		else
		{
			return null;
		}
	}

	public void DestroyBeastPreviews()
	{
		// Guards against a call made before Awake has created the dictionary.
		if (_loadedBeastPreviews == null){
			return;
		}
		foreach (GameObject beastPrefab in _loadedBeastPreviews.Values){
			if (beastPrefab != null){
				ObjectPool.DestroyAll(beastPrefab);
			}
		}
		// With the cache emptied, the next preview request loads its prefab from Resources again.
		_loadedBeastPreviews.Clear();
	}
}
