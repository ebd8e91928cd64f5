using System.Collections.Generic;

/// <summary>
/// CooldownFromDamage is a fraction of the power cooldown taken off on each health loss; the
/// description lists give percent numbers for display.
/// </summary>
public class MutationCooldownFromDamage : Mutation
{
    private const float Base_Cooldown_Fraction = 0.25f;
    private const float Level_Cooldown_Fraction = 0.025f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.CooldownFromDamage;
        name = "Pain Power";

        shopTier = 4;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "On Health Loss: Take <c>" + GetDescValue(0, showLevelAdd) + "%</c> off the Power cooldown.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.CooldownFromDamage
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Cooldown_Fraction
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Cooldown_Fraction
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
    /// Likewise 0.025 to 2.5.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            2.5f
        };
    }
}
