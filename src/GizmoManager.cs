using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads gizmo prefabs from Resources on first use and caches them per type. For
/// example GizmoType.Mine loads "Gizmos/GizmoMine", so renaming a member means renaming its asset
/// too.
/// </summary>
public class GizmoManager : MonoBehaviour
{
    public enum GizmoType
    {
        FireAura,           // Fire Charmander
        Shockwave,          // Fire Squirtle
        OrbiterNormal,      // Electric Bulbasaur
        OrbiterSlow,        // Electric Charmander
        OrbiterBomb,        // Electric Squirtle

        Mine,               // Steam Bulbasaur
        Wormhole,           // Steam Squirtle
        Lightning,          // Bio Bulbasaur
        Thorns,             // Bio Charmander
        SteamBlast,         // Bio Squirtle

        OrbiterPoison,      // Neo Bulbasaur
        Scuttlebug,         // Neo Charmander
        OrbiterBouncer,     // Neo Squirtle
        WeaknessPool,       // Neo Fusion Bulbasaur
        OrbiterSpeed,       // Neo Fusion Charmander

        Shield,             // Neo Fusion Squirtle
        ShieldBurst,
        FrozenIce,          // Frozen Bulbasaur
        YetiIce,            // Frozen Charmander

        StrengthSerum,      // ATK Stat Upgrade Serum
        DamageExplosion,    // The huge AOE around the beast when it receives damage - Fire Squirt Shockwave, Thorns, Scuttlebugs etc

        Vortex,             // Arcane Bulbasaur
        VortexBlast,        // Arcane Squirtle

        AuraOrbiterMaster,  // Mantis Bulbasaur
        AuraLowHpDamage,    // Mantis Charmander
        ToxicMantisBlast,   // Mantis Squirtle
        ToxicMantisSpawn,   // Mantis Squirtle

        MaxHpBlast,         // Bio Fusion Squirtle

        NovaBomb,           // Plasma Bulbasaur
        CarnaxJrAura,       // Plasma Charmander
        CarnaxJrBeam        // Plasma Squirtle
    }

    /// <summary>
    /// Missing prefabs are cached as null. They are not reloaded, and CleanUp skips them.
    /// </summary>
    private Dictionary<GizmoType, GameObject> _loadedGizmos;
    private static GizmoManager _instance;

    //
    // Property
    //
    public static GizmoManager instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedGizmos = new Dictionary<GizmoType, GameObject>();
    }

    //
    // Public
    //
    public void CleanUp()
    {
        // Destroys the pooled instances of every loaded gizmo, then empties the cache so prefabs
        // load again on next use.
        foreach (GameObject gizmoPrefab in _loadedGizmos.Values)
        {
            if (gizmoPrefab == null) continue;
            ObjectPool.DestroyAll(gizmoPrefab);
        }

        _loadedGizmos.Clear();
    }

    public GameObject GetGizmoPrefab(GizmoType gizmoType)
    {
        if (_loadedGizmos.ContainsKey(gizmoType)) return _loadedGizmos[gizmoType];

        GameObject gizmoPrefab = Resources.Load<GameObject>("Gizmos/Gizmo" + gizmoType.ToString());
        _loadedGizmos[gizmoType] = gizmoPrefab;

        return gizmoPrefab;
    }

    /// <summary>
    /// Returns null when the prefab is missing. Only scale is reset, and position is left to the
    /// caller.
    /// </summary>
    public GameObject CreateGizmo(GizmoType gizmoType)
    {
        GameObject gizmoPrefab = GetGizmoPrefab(gizmoType);

        if (gizmoPrefab != null)
        {
            GameObject gizmo = ObjectPool.Spawn(gizmoPrefab);
            gizmo.transform.localScale = Vector3.one;
            return gizmo;
        }

        return null;
    }

    public void CreateGizmoPool(GizmoType gizmoType, int poolSize)
    {
        GameObject gizmoPrefab = GetGizmoPrefab(gizmoType);
        ObjectPool.SetPoolSize(gizmoPrefab, poolSize);
    }

    //
    // Events
    //
    private void HandleEvent_GameManager_EndGameCleanup() { CleanUp(); }
}
