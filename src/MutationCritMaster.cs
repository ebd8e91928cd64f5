using System.Collections.Generic;

/// <summary>
/// Added to the crit multiplier (base 2): 0.5 makes crits deal 2.5 times damage. The description
/// lists give percent numbers for display.
/// </summary>
public class MutationCritMaster : Mutation
{
    private const float Base_Crit_Power = 0.5f;
    private const float Level_Crit_Power = 0.1f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.CritMaster;
        name = "Crit Master";

        shopTier = 2;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Critical damage <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseCritPower
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Crit_Power
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Crit_Power
        };
    }

    /// <summary>
    /// Must match the static value times 100: 0.5 to 50.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            50
        };
    }

    /// <summary>
    /// Likewise 0.1 to 10.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            10
        };
    }
}
