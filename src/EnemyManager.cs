/*
 * Loads enemy prefabs from Resources by enum name, caches them, and spawns them through
 * ObjectPool. CreateEnemyPool sizes an enemy's pool along with the weapon, particle and
 * child-enemy pools it depends on. For the final boss it also picks the set of regular enemies the
 * boss fight can spawn, based on the current difficulty. Awake must run before any other call,
 * because it creates the prefab cache and fills the spawnable list. When GameManager raises
 * onEndGameCleanup, every pool and the cache are cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Member names are part of resource paths: GetEnemyPrefab loads "Enemies/Enemy" plus the name,
    /// so renaming a member changes which prefab is loaded.
    /// </summary>
    public enum EnemyType
    {
        TutorialUL,  // Wave 1
        TutorialUR,  // Wave 2
        TutorialLL,  // Wave 3
        TutorialLR,  // Wave 4
        Scientist,   // Wave 5

        Guard,
        Stutter,
        Heavy,
        DropIn,
        Monkakazi,
        Phase,
        Manta,
        Teleport,
        Bomb,
        Lance,

        Projectile,
        Spawn,
        MiniSpawn,
        Health,
        Pinata,
        DropInProjectile,
        Chopper,
        Reanimator,
        FinalBoss,
        TutorialDestroyed,
        Hatchling,
        RobotFist,
        Bomber,
        BomberWeapon,
        MissileShuttle,
        Decoy
    }

    public enum HealthBarType
    {
        None,
        Small, Medium, Large, Boss
    }

    /// <summary>
    /// Fixed boss-fight pool for Normal difficulty, also copied into _bossSpawnPool in Awake.
    /// </summary>
    private readonly List<EnemyType> Boss_Spawn_Pool_Normal = new List<EnemyType>()
    {
        EnemyType.Heavy, EnemyType.Stutter, EnemyType.Monkakazi
    };

    public GameObject healthBarSmall;
    public GameObject healthBarMedium;
    public GameObject healthBarLarge;
    public GameObject healthBarBoss;

    /// <summary>
    /// Filled once in Awake with every EnemyType that passes IsEnemySpawnable; InitBossPool draws
    /// random boss-fight enemies from it.
    /// </summary>
    [HideInInspector] public List<EnemyType> allSpawnableEnemies;

    /// <summary>
    /// Prefab cache keyed by type; a failed load stores null, so later calls return null without
    /// loading again.
    /// </summary>
    private Dictionary<EnemyType, GameObject> _loadedEnemies;
    private static EnemyManager _instance;
    /// <summary>
    /// Starts as the Normal list and is rebuilt by InitBossPool; GetBossSpawnPool hands out this
    /// same list, so callers see later changes.
    /// </summary>
    private List<EnemyType> _bossSpawnPool = new List<EnemyType>();

    public static EnemyManager instance { get { return _instance; } }

    //
    // Property
    //
    public GameObject GetEnemyHealthBar(HealthBarType healthBarType)
    {
        // HealthBarType.None, or any other unlisted value, gives null.
        switch (healthBarType)
        {
            case HealthBarType.Small:
                return healthBarSmall;
            case HealthBarType.Medium:
                return healthBarMedium;
            case HealthBarType.Large:
                return healthBarLarge;
            case HealthBarType.Boss:
                return healthBarBoss;
            default:
                return null;
        }
    }

    public GameObject GetEnemyPrefab(EnemyType enemyType)
    {
        GameObject enemyPrefab;
        // Cache hit returns at once; otherwise the prefab is loaded and stored even if the load
        // returned null.
        if (_loadedEnemies.TryGetValue(enemyType, out enemyPrefab)) return enemyPrefab;

        enemyPrefab = Resources.Load<GameObject>("Enemies/Enemy" + enemyType);
        _loadedEnemies[enemyType] = enemyPrefab;

        return enemyPrefab;
    }

    //
    // Public
    //
    private List<EnemyType> GetSpawnableEnemies()
    {
        return EpicUtils.GetEnumValues<EnemyType>().Where(IsEnemySpawnable).ToList();
    }

    public List<EnemyType> GetEarlyInsaneEnemies()
    {
        return new List<EnemyType>()
        {
            EnemyType.Guard,
            EnemyType.Stutter,
            EnemyType.Heavy,
            EnemyType.DropIn,
            EnemyType.Monkakazi,
            EnemyType.Teleport,
            EnemyType.Lance,
            EnemyType.Chopper,
            EnemyType.Reanimator
        };
    }

    public List<EnemyType> GetLateSurvivalEnemyExcludes()
    {
        return new List<EnemyType>(){
            EnemyType.Guard, EnemyType.Heavy, EnemyType.Monkakazi
        };
    }

    /// <summary>
    /// Used both to build allSpawnableEnemies and, through it, the random boss pools, so an enemy
    /// allowed here can also be drawn for a boss fight on non-Normal difficulties.
    /// </summary>
    public bool IsEnemySpawnable(EnemyType enemyType)
    {
        //  Exclude these enemies from spawn logic because there of special or boss enemies
        return (enemyType != EnemyType.FinalBoss &&
            enemyType != EnemyType.TutorialUL &&
            enemyType != EnemyType.TutorialUR &&
            enemyType != EnemyType.TutorialLL &&
            enemyType != EnemyType.TutorialLR &&
            enemyType != EnemyType.TutorialDestroyed &&
            enemyType != EnemyType.Scientist &&
            enemyType != EnemyType.Health &&
            enemyType != EnemyType.Pinata &&
            enemyType != EnemyType.MiniSpawn &&
            enemyType != EnemyType.Bomb &&
            enemyType != EnemyType.BomberWeapon);
    }

    public int GetMaxSpawnsByType(EnemyType enemyType)
    {
        // Gives a per-type cap on spawns, with -1 for every type not listed.
        switch (enemyType)
        {
            case EnemyType.Projectile:
                return 2;
            case EnemyType.DropInProjectile:
                return 2;   // Heavy spawn pool limitation
            case EnemyType.Spawn:
                return 4;   // Heavy spawn pool limitation
            case EnemyType.Manta:
                return 3;   // Heavy spawn pool limitation
            case EnemyType.MissileShuttle:
                return 1;   // To avoid multiple missiles appear together
            case EnemyType.Bomber:
                return 2;   // Heavy spawn pool limitation
            case EnemyType.Decoy:
                return 1;
            case EnemyType.RobotFist:
                return 1;
            default:
                return -1;
        }
    }

    public bool IsEnemyKeptOnWaveOver(EnemyType enemyType)
    {
        // CleanUp(false) keeps the pools of these three types.
        return enemyType == EnemyType.Health || enemyType == EnemyType.Bomb || enemyType == EnemyType.Pinata;
    }

    public List<EnemyType> GetBossSpawnPool()
    {
        return _bossSpawnPool;
    }

    //
    // Private
    //
    private void Awake()
    {
        // The last EnemyManager to wake becomes the static instance.
        _instance = this;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedEnemies = new Dictionary<EnemyType, GameObject>();
        allSpawnableEnemies = GetSpawnableEnemies();
        _bossSpawnPool.AddRange(Boss_Spawn_Pool_Normal);
    }

    public GameObject CreateEnemy(EnemyType enemyType)
    {
        GameObject enemyPrefab = GetEnemyPrefab(enemyType);

        if (enemyPrefab != null)
        {
            // Null prefab skips this block and returns null; a spawned enemy without the Enemy tag
            // is retagged and logged.
            GameObject enemy = ObjectPool.Spawn(enemyPrefab);

            if (enemy.tag != Constants.ObjectTag.Enemy.ToString())
            {
                Debug.LogWarning("Enemy was not tagged - Autotagging! " + enemy.name);
                enemy.tag = Constants.ObjectTag.Enemy.ToString();
            }

            // Resets the scale and puts the instance at its parent's origin.
            enemy.transform.localScale = Vector3.one;
            enemy.transform.localPosition = Vector3.zero;

            return enemy;
        }
        return null;
    }

    /// <summary>
    /// Expects the prefab to exist and carry an Enemy component, whose weapon and particle types
    /// size the matching pools. Example: Spawn with poolSize 2 also sizes the MiniSpawn pool to 8,
    /// and MiniSpawn recurses through this method as well.
    /// </summary>
    public void CreateEnemyPool(EnemyType enemyType, int poolSize)
    {
        GameObject enemyPrefab = GetEnemyPrefab(enemyType);
        Enemy enemyScript = enemyPrefab.GetComponent<Enemy>();

        ObjectPool.SetPoolSize(enemyPrefab, poolSize);
        WeaponManager.instance.CreateEnemyWeaponPool(enemyScript.weaponType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyScript.hitParticleType, poolSize);
        ParticleManager.instance.CreateParticlePool(enemyScript.deathParticleType, poolSize);

        switch (enemyType)
        {
            case EnemyType.Spawn:
                CreateEnemyPool(EnemyType.MiniSpawn, poolSize * 4);
                break;

            case EnemyType.Bomber:
                CreateEnemyPool(EnemyType.BomberWeapon, 2);
                break;

            case EnemyType.Decoy:
                WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.Decoy, poolSize);
                break;

            case EnemyType.FinalBoss:
                InitBossPool(enemyPrefab);
                break;

            case EnemyType.MissileShuttle:
                // Sets the same weapon type's pool a second time, at three times poolSize.
                WeaponManager.instance.CreateEnemyWeaponPool(enemyScript.weaponType, poolSize * 3); // It shoots 3 missiles at a time!
                break;

            case EnemyType.Teleport:
                ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.Sparkle, 1);
                ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.SparkleOut, 1);
                break;
        }

        // One spawn and recycle at setup time, so the first Spawn of this prefab during play is
        // not the first.
        GameObject go = ObjectPool.Spawn(enemyPrefab);
        ObjectPool.Recycle(go);
    }

    /// <summary>
    /// Runs from CreateEnemyPool(FinalBoss), so it reads the current difficulty at that moment.
    /// </summary>
    private void InitBossPool(GameObject bossPrefab)
    {
        EnemyFinalBoss finalBossScript = bossPrefab.GetComponent<EnemyFinalBoss>();
        WeaponManager.instance.CreateEnemyWeaponPool(finalBossScript.trackingMissileType, 3);
        WeaponManager.instance.CreateEnemyWeaponPool(finalBossScript.reflectMissileType, 2);
        WeaponManager.instance.CreateEnemyWeaponPool(finalBossScript.straightMissileType, 3);

        CreateEnemyPool(EnemyType.Chopper, 4);
        CreateEnemyPool(EnemyType.Bomb, 4);

        if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane)
        {
            WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.FinalBossDecoy, 3);
        }

        _bossSpawnPool.Clear();
        if (GameManager.instance.currentDifficulty == Constants.Difficulty.Normal)
        {
            _bossSpawnPool.AddRange(Boss_Spawn_Pool_Normal);
        }
        else
        {
            // Insane gets 5 distinct random enemies and every other difficulty except Normal gets
            // 4; a draw already in the pool is discarded and the loop draws again.
            int bossEnemyCount = (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane ? 5 : 4);

            while (_bossSpawnPool.Count < bossEnemyCount)
            {
                EnemyType randomSpawnableEnemy = EpicRandom.GetRandomElementOfList(allSpawnableEnemies);
                if (!_bossSpawnPool.Contains(randomSpawnableEnemy))
                {
                    _bossSpawnPool.Add(randomSpawnableEnemy);
                }
            }
        }

        for (int i = 0; i < _bossSpawnPool.Count; i++)
        {
            // Each boss-pool enemy gets a pool of one, which also sizes its dependent pools.
            CreateEnemyPool(_bossSpawnPool[i], 1);
        }
    }

    public void CleanUp(bool isGameOver)
    {
        foreach (GameObject enemyPrefab in _loadedEnemies.Values)
        {
            // Example: a Bomb prefab with isGameOver false is kept; with isGameOver true it is
            // destroyed like the rest.
            if (!IsEnemyKeptOnWaveOver(enemyPrefab.GetComponent<Enemy>().enemyType) || isGameOver)
            {
                // Keep health/bomb enemies since they can appear during wave transition
                ObjectPool.DestroyAll(enemyPrefab);
            }
        }

        foreach (HealthBarType healthBarType in EpicUtils.GetEnumValues<HealthBarType>())
        {
            ObjectPool.DestroyAll(GetEnemyHealthBar(healthBarType));
        }

        //  Because of those base enemies above, we need to get them ourselves and then destroy them.
        GameObject[] allEnemies = GameObject.FindGameObjectsWithTag(Constants.ObjectTag.Enemy.ToString());
        // FindGameObjectsWithTag returns only active objects, so inactive pooled instances are not
        // reached by this loop.
        foreach (GameObject enemy in allEnemies) Destroy(enemy);

        // After this, GetEnemyPrefab loads each prefab from Resources again.
        _loadedEnemies.Clear();
    }

    //
    // Events
    //
    private void HandleEvent_GameManager_EndGameCleanup() { CleanUp(true); }
}
