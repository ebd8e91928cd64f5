using System.Collections.Generic;

/// <summary>
/// Index 0 is added to the crit multiplier; index 1 is the fraction enemies are slowed for 3
/// seconds when a rampage ends (Enemy.HandleRampage). Both are shown as percent numbers.
/// </summary>
public class MutationComboCrit : Mutation
{
    private const float Base_Crit_Power = 0.3f;
    private const float Level_Crit_Power = 0.05f;
    private const float Base_Rampage_Slow = 0.3f;
    private const float Level_Rampage_Slow = 0.03f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.ComboCrit;
        name = "Frenzy";

        shopTier = 2;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Critical damage <c>+" + GetDescValue(0, showLevelAdd) + "%</c>." +
            "\nRampage End: Enemies are slowed by <c>" + GetDescValue(1, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseCritPower,
            BehaviorType.RampageSlowPercent
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Crit_Power,
            Base_Rampage_Slow
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Crit_Power,
            Level_Rampage_Slow
        };
    }

    /// <summary>
    /// Must match the static values times 100: 0.3 to 30 for both.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            30,
            30
        };
    }

    /// <summary>
    /// Likewise 0.05 to 5 and 0.03 to 3.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            5,
            3
        };
    }
}
