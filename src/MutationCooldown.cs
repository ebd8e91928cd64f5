using System.Collections.Generic;

/// <summary>
/// CooldownOnKills is a whole-number percentage of the power cooldown taken off per kill (the
/// beast divides by 100): 2% at level 1, 5% at level 11.
/// </summary>
public class MutationCooldown : Mutation
{
    private const float Base_Cooldown_Percent = 2;
    private const float Level_Cooldown_Percent = 0.3f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.Cooldown;
        name = "Quick Recharge";

        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Each kill takes <c>" + GetDescValue(0, showLevelAdd) + "%</c> off the Power cooldown.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.CooldownOnKills
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Cooldown_Percent
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Cooldown_Percent
        };
    }
}
