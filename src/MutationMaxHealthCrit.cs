using System.Collections.Generic;

/// <summary>
/// Index 0 max health, floored to whole hearts; index 1 is added to the crit multiplier (base 2),
/// shown as percent of damage.
/// </summary>
public class MutationMaxHealthCrit : Mutation
{
    /// <summary>
    /// Floored: +1 health at levels 1 to 5, +2 from level 6, +3 at level 11.
    /// </summary>
    private const float Base_Max_Health = 1;
    private const float Level_Max_Health = 0.2f;
    private const float Base_Crit_Power = 0.2f;
    private const float Level_Crit_Power = 0.05f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthCrit;
        name = "Hardy Hunter";

        shopTier = 1;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Max Health <c>+" + GetDescValue(0, showLevelAdd) + "</c>." +
            "\nCritical damage <c>+" + GetDescValue(1, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseMaxHealth,
            BehaviorType.IncreaseCritPower
        };
    }

    protected override List<bool> GetIsFlooredValues()
    {
        return new List<bool>
        {
            true,
            false
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Max_Health,
            Base_Crit_Power
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Max_Health,
            Level_Crit_Power
        };
    }

    /// <summary>
    /// Health as is; crit power times 100: 0.2 to 20.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            Base_Max_Health,
            20
        };
    }

    /// <summary>
    /// Likewise 0.2 and 0.05 to 5.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            Level_Max_Health,
            5
        };
    }
}
