using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for the mutations bought in the shop and picked between waves. currentLevel is the level
/// bought in the shop; a run applies the mutation at that level and never changes it. Each kind
/// lists its behaviours with matching base, level-step and floor lists: the value of behaviour i is
/// base[i] + level[i] * (currentLevel - 1), floored where its flag is set.
/// </summary>
public abstract class Mutation
{
    public delegate void MutationEvent(Mutation mutation);
    /// <summary>
    /// Raised when a mutation is chosen during a run; the beast adds it through this event.
    /// </summary>
    public static MutationEvent onMutationSelect;

    /// <summary>
    /// Saved as int keys, so values must not change. None is skipped by MutationManager.
    /// </summary>
    public enum MutId
    {
        None = -1,
        Damage = 1,
        Cooldown = 2,
        Orbiter = 3,
        OrbiterSlow = 4,
        MaxHealthDamage = 5,
        MaxHealthCooldown = 6,
        CurrentHealth = 7,
        Knockback = 8,
        SpecialMines = 9,
        TimedLightning = 10,
        ThornSkin = 11,
        SpecialScuttlebug = 12,
        HitStun = 13,
        MaxHealthCrit = 14,
        SpecialLightning = 15,
        OrbiterPoison = 16,
        OrbiterBomb = 17,
        TimedWeaknessPool = 18,
        ComboCrit = 19,
        LowHpDamage = 20,
        CritMaster = 21,
        KillCooldown = 22,
        OrbiterSpeed = 23,
        OrbiterBouncer = 24,
        Wormhole = 25,
        LowHpShield = 26,
        NoComboBreak = 27,
        MoreHealthBots = 28,
        DamageFromDamage = 29,
        SkipWave = 30,
        BillOfHealth = 31,
        OrbiterMaster = 32,
        RampageMaster = 33,
        WaveStartShield = 34,
        RepeatWave = 35,
        CooldownFromDamage = 36,
        HitInvincibility = 37,
        MaxHpBlast = 38,
        NovaBomb = 39
    }

    public enum BehaviorType
    {
        CooldownFromDamage,
        CooldownOnKills,
        DamageUpFromDamage,
        DoubleHealthGains,
        HitInvincibility,
        HitStunIncreasePercent,
        IncreaseCritPower,
        IncreaseCurrentHealth,
        IncreaseDamage,
        IncreaseHealthToMax,
        IncreaseMaxHealth,
        IncreaseRampageScrap,
        IncreaseRampageTimer,
        IncreaseWeaponDamage,
        KnockbackPercent,
        LowHpDamage,
        LowHpShield,
        LowHpShieldDuration,
        MaxHpBlastDamage,
        MoreHealthBots,
        NoComboBreak,
        NovaBombDamage,
        OrbiterBombCount,
        OrbiterBombDamage,
        OrbiterBouncerCombo,
        OrbiterBouncerDamage,
        OrbiterMasteryDamage,
        OrbiterNormalDamage,
        OrbiterPoisonDamage,
        OrbiterSlowDamage,
        OrbiterSlowPercent,
        OrbiterSpeedDamage,
        RampageSlowPercent,
        RepeatWave,
        SkipWave,
        SpecialLightningCount,
        SpecialMinesCount,
        SpecialMinesDamage,
        SpecialScuttleBugCount,
        SpecialScuttlebugDamage,
        Thorns,
        TimedLightningCooldown,
        WaveStartShield,
        WaveStartShieldDuration,
        WeaknessPoolCooldown,
        WormholeCooldown,
        WormholeCount
    }

    /// <summary>
    /// The raw descriptions mark values with <c>...</c>; GetDescription turns that into this colour.
    /// </summary>
    private const string Value_Color_Tag = "<color=orange>";
    private const string Level_Add_Color_Tag = "<color=green>";

    private MutId _mutId = MutId.None;
    private string _name = "Needs name";
    private int _shopTier;
    private int _maxLevel = 1;
    private int _currentLevel;
    private bool _isActive;
    private bool _isFlyMutation;

    private List<BehaviorType> _behaviors;
    private List<float> _baseValues;
    private List<float> _levelValues;
    private List<bool> _isFlooredValues;

    /// <summary>
    /// Subclasses set id, name, tier and max level in InitMutationProperties, before their own
    /// constructors run. The value lists are read once here.
    /// </summary>
    protected Mutation()
    {
        InitMutationProperties();

        _behaviors = GetBehaviors();
        _baseValues = GetBaseValuesStatic();
        _levelValues = GetLevelValuesStatic();
        _isFlooredValues = GetIsFlooredValues();
    }

    protected abstract void InitMutationProperties();
    protected abstract string GetRawDescription(bool showLevelAdd);
    protected abstract List<BehaviorType> GetBehaviors();
    protected abstract List<float> GetBaseValuesStatic();
    protected abstract List<float> GetLevelValuesStatic();

    /// <summary>
    /// By default no value is floored.
    /// </summary>
    protected virtual List<bool> GetIsFlooredValues()
    {
        List<bool> isFlooredValues = new List<bool>();
        for (int i = 0; i < _behaviors.Count; i++)
        {
            isFlooredValues.Add(false);
        }
        return isFlooredValues;
    }

    /// <summary>
    /// The numbers the description shows; by default the behaviour values themselves.
    /// </summary>
    protected virtual List<float> GetBaseValuesDescription()
    {
        return _baseValues;
    }

    protected virtual List<float> GetLevelValuesDescription()
    {
        return _levelValues;
    }

    public MutId mutId
    {
        get { return _mutId; }
        protected set { _mutId = value; }
    }

    public string name
    {
        get { return _name; }
        protected set { _name = value; }
    }

    public int shopTier
    {
        get { return _shopTier; }
        protected set { _shopTier = value; }
    }

    public int maxLevel
    {
        get { return _maxLevel; }
        protected set { _maxLevel = value; }
    }

    /// <summary>
    /// Level bought in the shop; 0 means not unlocked yet.
    /// </summary>
    public int currentLevel
    {
        get { return _currentLevel; }
        set { _currentLevel = value; }
    }

    /// <summary>
    /// Chosen in the current run.
    /// </summary>
    public bool isActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    public bool isFlyMutation
    {
        get { return _isFlyMutation; }
        protected set { _isFlyMutation = value; }
    }

    /// <summary>
    /// The cost matrix has a row per shop tier and a column per level already bought, so a
    /// mutation at level 2 of tier 1 costs row 1, column 2. A mutation at max level has no next
    /// level and costs 0.
    /// </summary>
    public int priceForNextLevel
    {
        get
        {
            if (currentLevel >= maxLevel)
            {
                return 0;
            }
            return MutationManager.instance.mutationCostMatrix[shopTier][currentLevel];
        }
    }

    public List<BehaviorType> behaviors
    {
        get { return _behaviors; }
    }

    protected Beast beastClass
    {
        get { return GameManager.instance.activeBeastClass; }
    }

    /// <summary>
    /// 0 for a behaviour this mutation does not have, so beast totals can sum every mutation.
    /// </summary>
    public float GetBehaviorValue(BehaviorType behavior)
    {
        int index = _behaviors.IndexOf(behavior);
        if (index < 0)
        {
            return 0f;
        }
        return GetValueAtLevel(_baseValues, _levelValues, index, currentLevel);
    }

    public bool HasBehavior(BehaviorType behavior)
    {
        return _behaviors.Contains(behavior);
    }

    /// <summary>
    /// A run offers only mutations unlocked in the shop, and each only until it is chosen.
    /// </summary>
    public bool IsValidForBeast()
    {
        return currentLevel > 0 && !isActive;
    }

    public string GetDescription(bool showLevelAdd)
    {
        return GetRawDescription(showLevelAdd).Replace("<c>", Value_Color_Tag).Replace("</c>", "</color>");
    }

    /// <summary>
    /// The description value at the current level; a locked mutation shows its first level. With
    /// showLevelAdd an unlocked mutation below max level also shows what the next level adds, for
    /// example "130 (+30)".
    /// </summary>
    protected string GetDescValue(int index, bool showLevelAdd)
    {
        List<float> baseValues = GetBaseValuesDescription();
        List<float> levelValues = GetLevelValuesDescription();
        int level = Mathf.Max(1, currentLevel);
        float value = GetValueAtLevel(baseValues, levelValues, index, level);
        string descValue = FormatValue(value);

        if (showLevelAdd && currentLevel > 0 && currentLevel < maxLevel)
        {
            float levelAdd = GetValueAtLevel(baseValues, levelValues, index, currentLevel + 1) - value;
            if (levelAdd != 0f)
            {
                descValue += " " + Level_Add_Color_Tag + "(" + (levelAdd > 0f ? "+" : string.Empty) + FormatValue(levelAdd) + ")</color>";
            }
        }

        return descValue;
    }

    /// <summary>
    /// Only one preview shows at a time, so the last preview's gizmos are recycled first.
    /// </summary>
    public void DoPreviewActions()
    {
        MapManager.instance.RecyclePreviewLoaders();
        DoCustomPreviewActions();
    }

    /// <summary>
    /// Listeners (the beast, the mutation bar, challenges) see the mutation already active. The
    /// custom actions move what should stay off the preview loaders before the rest of the preview
    /// is recycled.
    /// </summary>
    public void DoConfirmActions()
    {
        isActive = true;

        if (onMutationSelect != null)
        {
            onMutationSelect(this);
        }

        DoCustomConfirmActions();
        MapManager.instance.RecyclePreviewLoaders();
    }

    public virtual void PoolMutationAssets()
    {
    }

    protected virtual void DoCustomPreviewActions()
    {
    }

    protected virtual void DoCustomConfirmActions()
    {
    }

    /// <summary>
    /// For the single flies, which nothing else spawns: the preview makes the fly above the beast,
    /// as the bomb orbiters start, circling on the high preview loader.
    /// </summary>
    protected GameObject PreviewFly(GizmoManager.GizmoType flyType)
    {
        Vector3 spawnerPos = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        GameObject fly = GizmoManager.instance.CreateGizmo(flyType);
        MapManager.instance.ParentObjectToLoader(fly, MapManager.MapLoader.HighPreview, spawnerPos, Quaternion.identity);
        fly.PlaceAtAngleAroundBeast(0);
        return fly;
    }

    /// <summary>
    /// Moves a previewed fly to the high loader so it stays for the run.
    /// </summary>
    protected void KeepPreviewFly(GameObject fly)
    {
        MapManager.instance.ParentObjectToLoader(fly, MapManager.MapLoader.High,
            fly.transform.localPosition, fly.transform.localRotation, true, true);
    }

    private float GetValueAtLevel(List<float> baseValues, List<float> levelValues, int index, int level)
    {
        float value = baseValues[index] + levelValues[index] * (level - 1);
        if (_isFlooredValues[index])
        {
            value = Mathf.Floor(value);
        }
        return value;
    }

    private static string FormatValue(float value)
    {
        return value.ToString("0.##");
    }
}
