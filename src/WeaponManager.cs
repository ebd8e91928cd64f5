using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads weapon prefabs from Resources on first use, caches them per type and
/// spawns weapons from their pools. BeastWeaponType.Fireball loads
/// "Weapons/Beast/BeastWeaponFireball" and EnemyWeaponType.Fireball loads
/// "Weapons/Enemy/EnemyWeaponFireball", so renaming a member means renaming its asset too.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    /// <summary>
    /// Member names are the BeastWeapon classes without their prefix.
    /// </summary>
    public enum BeastWeaponType
    {
        BlueSlash,
        BunnyBerserk,
        Carnax,
        Fireball,
        Invisible,
        RedSlash
    }

    /// <summary>
    /// Member names are the EnemyWeapon classes without their prefix, plus two the final boss
    /// fires: FinalBossDecoy uses the Decoy prefab and ReflectMissile the StraightMissile prefab
    /// (the missile a beast hit sends back). Default comes first, so an enemy whose field was never
    /// set fires the default weapon.
    /// </summary>
    public enum EnemyWeaponType
    {
        Default,
        BossClaw,
        Decoy,
        DropInRocket,
        Explosion,
        Fireball,
        StraightMissile,
        TrackingMissile,
        FinalBossDecoy,
        ReflectMissile
    }

    [Header("Enemy Weapon Sounds")]
    public AudioClip defaultClip;
    public AudioClip bossClawClip;
    public AudioClip decoyClip;
    public AudioClip dropInRocketClip;
    public AudioClip explosionClip;
    public AudioClip fireballClip;
    public AudioClip straightMissileClip;
    public AudioClip trackingMissileClip;
    public AudioClip finalBossDecoyClip;
    public AudioClip reflectMissileClip;

    private Dictionary<BeastWeaponType, GameObject> _loadedBeastWeapons;
    private Dictionary<EnemyWeaponType, GameObject> _loadedEnemyWeapons;
    private static WeaponManager _instance;

    public static WeaponManager instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;

        _loadedBeastWeapons = new Dictionary<BeastWeaponType, GameObject>();
        _loadedEnemyWeapons = new Dictionary<EnemyWeaponType, GameObject>();
    }

    //
    // Beast weapons
    //
    public GameObject GetBeastWeaponPrefab(BeastWeaponType weaponType)
    {
        if (_loadedBeastWeapons.ContainsKey(weaponType)) return _loadedBeastWeapons[weaponType];

        GameObject weaponPrefab = Resources.Load<GameObject>("Weapons/Beast/BeastWeapon" + weaponType.ToString());
        _loadedBeastWeapons[weaponType] = weaponPrefab;

        return weaponPrefab;
    }

    /// <summary>
    /// Only scale is reset; the beast places the weapon.
    /// </summary>
    public GameObject CreateBeastWeapon(BeastWeaponType weaponType)
    {
        GameObject weapon = ObjectPool.Spawn(GetBeastWeaponPrefab(weaponType));

        if (weapon.tag != Constants.ObjectTag.BeastWeapon.ToString())
        {
            Debug.LogWarning("Beast weapon was not tagged - Autotagging! " + weapon.name);
            weapon.tag = Constants.ObjectTag.BeastWeapon.ToString();
        }

        weapon.transform.localScale = Vector3.one;
        return weapon;
    }

    public void CleanUpBeastWeapons()
    {
        foreach (GameObject weaponPrefab in _loadedBeastWeapons.Values)
        {
            ObjectPool.DestroyAll(weaponPrefab);
        }

        _loadedBeastWeapons.Clear();
    }

    //
    // Enemy weapons
    //
    private GameObject GetEnemyWeaponPrefab(EnemyWeaponType weaponType)
    {
        if (_loadedEnemyWeapons.ContainsKey(weaponType)) return _loadedEnemyWeapons[weaponType];

        string prefabName;
        switch (weaponType)
        {
            // These two reuse another weapon's prefab and script.
            case EnemyWeaponType.FinalBossDecoy:
                prefabName = EnemyWeaponType.Decoy.ToString();
                break;
            case EnemyWeaponType.ReflectMissile:
                prefabName = EnemyWeaponType.StraightMissile.ToString();
                break;
            default:
                prefabName = weaponType.ToString();
                break;
        }

        GameObject weaponPrefab = Resources.Load<GameObject>("Weapons/Enemy/EnemyWeapon" + prefabName);
        _loadedEnemyWeapons[weaponType] = weaponPrefab;

        return weaponPrefab;
    }

    /// <summary>
    /// Never shrinks a pool, since several enemy types can share one weapon.
    /// </summary>
    public void CreateEnemyWeaponPool(EnemyWeaponType weaponType, int poolSize)
    {
        ObjectPool.CreateOrAdjustPool(GetEnemyWeaponPrefab(weaponType), poolSize, true);
    }

    /// <summary>
    /// The enemy places, links and fires the weapon. It is tagged so beast weapons can hit it.
    /// </summary>
    public GameObject CreateEnemyWeapon(EnemyWeaponType weaponType)
    {
        GameObject weapon = ObjectPool.Spawn(GetEnemyWeaponPrefab(weaponType));

        if (weapon.tag != Constants.ObjectTag.EnemyWeapon.ToString())
        {
            Debug.LogWarning("Enemy weapon was not tagged - Autotagging! " + weapon.name);
            weapon.tag = Constants.ObjectTag.EnemyWeapon.ToString();
        }

        return weapon;
    }

    public AudioClip GetEnemyWeaponSound(EnemyWeaponType weaponType)
    {
        switch (weaponType)
        {
            case EnemyWeaponType.Default:
                return defaultClip;
            case EnemyWeaponType.BossClaw:
                return bossClawClip;
            case EnemyWeaponType.Decoy:
                return decoyClip;
            case EnemyWeaponType.DropInRocket:
                return dropInRocketClip;
            case EnemyWeaponType.Explosion:
                return explosionClip;
            case EnemyWeaponType.Fireball:
                return fireballClip;
            case EnemyWeaponType.StraightMissile:
                return straightMissileClip;
            case EnemyWeaponType.TrackingMissile:
                return trackingMissileClip;
            case EnemyWeaponType.FinalBossDecoy:
                return finalBossDecoyClip;
            case EnemyWeaponType.ReflectMissile:
                return reflectMissileClip;
            default:
                return null;
        }
    }

    /// <summary>
    /// Between waves the pools stay for the next wave and only weapons still in flight go back to
    /// them. At game over every enemy weapon pool is destroyed and the cache emptied, so the next
    /// game loads the prefabs again.
    /// </summary>
    public void CleanUpEnemyWeapons(bool isGameOver)
    {
        if (!isGameOver)
        {
            foreach (GameObject weapon in GameObject.FindGameObjectsWithTag(Constants.ObjectTag.EnemyWeapon.ToString()))
            {
                ObjectPool.Recycle(weapon);
            }
            return;
        }

        foreach (GameObject weaponPrefab in _loadedEnemyWeapons.Values)
        {
            ObjectPool.DestroyAll(weaponPrefab);
        }

        _loadedEnemyWeapons.Clear();
    }
}
