using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that pools the status effect prefabs, holds the enemies' status bar prefab and the
/// icon of each effect. Effect prefabs load from Resources on first use and are cached per effect:
/// StatusEffect.Burning loads "StatusEffects/StatusEffectBurning", so renaming a member means
/// renaming its asset too.
/// </summary>
public class StatusEffectManager : MonoBehaviour
{
    /// <summary>
    /// The same count BeastManager pools for its beasts' effects.
    /// </summary>
    private const int Upgrade_Effect_Pool_Size = 4;

    public GameObject statusEffectBar;

    [Header("Icons")]
    public Sprite iconSlow;
    public Sprite iconFast;
    public Sprite iconBomb;
    public Sprite iconPoison;
    public Sprite iconWeak;
    public Sprite iconExtraHp;
    public Sprite iconHealthBot;
    public Sprite iconTreasure;
    public Sprite iconStun;
    public Sprite iconFreeze;
    public Sprite iconSuck;
    public Sprite iconLightweight;
    public Sprite iconHeavy;
    public Sprite iconRocket;
    public Sprite iconBurning;
    public Sprite iconStasis;

    private Dictionary<Enemy.StatusEffect, GameObject> _loadedEffects;
    private static StatusEffectManager _instance;

    public static StatusEffectManager instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        _loadedEffects = new Dictionary<Enemy.StatusEffect, GameObject>();
    }

    public void CreateEffectPool(Enemy.StatusEffect effect, int poolSize)
    {
        ObjectPool.CreateOrAdjustPool(GetEffectPrefab(effect), poolSize, true);
    }

    /// <summary>
    /// One pool for the effect of every enemy upgrade but None.
    /// </summary>
    public void PoolUpgradeEffects()
    {
        foreach (EnemyUpgrade upgrade in EnemyUpgrade.allUpgrades)
        {
            if (upgrade == EnemyUpgrade.None) continue;

            CreateEffectPool(upgrade.statusEffect, Upgrade_Effect_Pool_Size);
        }
    }

    /// <summary>
    /// None and All have no icon and give null.
    /// </summary>
    public Sprite GetIconById(Enemy.StatusEffect effect)
    {
        switch (effect)
        {
            case Enemy.StatusEffect.Slow:
                return iconSlow;
            case Enemy.StatusEffect.Fast:
                return iconFast;
            case Enemy.StatusEffect.Bomb:
                return iconBomb;
            case Enemy.StatusEffect.Poison:
                return iconPoison;
            case Enemy.StatusEffect.Weak:
                return iconWeak;
            case Enemy.StatusEffect.ExtraHp:
                return iconExtraHp;
            case Enemy.StatusEffect.HealthBot:
                return iconHealthBot;
            case Enemy.StatusEffect.Treasure:
                return iconTreasure;
            case Enemy.StatusEffect.Stun:
                return iconStun;
            case Enemy.StatusEffect.Freeze:
                return iconFreeze;
            case Enemy.StatusEffect.Suck:
                return iconSuck;
            case Enemy.StatusEffect.Lightweight:
                return iconLightweight;
            case Enemy.StatusEffect.Heavy:
                return iconHeavy;
            case Enemy.StatusEffect.Rocket:
                return iconRocket;
            case Enemy.StatusEffect.Burning:
                return iconBurning;
            case Enemy.StatusEffect.Stasis:
                return iconStasis;
            default:
                return null;
        }
    }

    private GameObject GetEffectPrefab(Enemy.StatusEffect effect)
    {
        if (_loadedEffects.ContainsKey(effect)) return _loadedEffects[effect];

        GameObject effectPrefab = Resources.Load<GameObject>("StatusEffects/StatusEffect" + effect.ToString());
        _loadedEffects[effect] = effectPrefab;

        return effectPrefab;
    }

    /// <summary>
    /// Destroys the pooled effects and status bars, then empties the cache so prefabs load again in
    /// the next game.
    /// </summary>
    private void HandleEvent_GameManager_EndGameCleanup()
    {
        foreach (GameObject effectPrefab in _loadedEffects.Values)
        {
            ObjectPool.DestroyAll(effectPrefab);
        }

        _loadedEffects.Clear();
        ObjectPool.DestroyAll(statusEffectBar);
    }
}
