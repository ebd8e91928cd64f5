using System.Collections.Generic;

/// <summary>
/// KnockbackPercent is a fraction added to 1 (0.25 turns knockback 2 into 2.5); the description
/// lists give percent numbers for display.
/// </summary>
public class MutationKnockback : Mutation
{
    private const float Base_Knockback = 0.25f;
    private const float Level_Knockback = 0.05f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.Knockback;
        name = "Heavy Hitter";

        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Knockback <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.KnockbackPercent
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Knockback
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Knockback
        };
    }

    /// <summary>
    /// Must match the static value times 100: 0.25 to 25.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            25
        };
    }

    /// <summary>
    /// Likewise 0.05 to 5.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            5
        };
    }
}
