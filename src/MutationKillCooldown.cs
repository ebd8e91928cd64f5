/*
 * Defines a tier-2 mutation whose single CooldownOnKills value grows by 0.6 per level. The base
 * class turns the constants into that value and into its description.
 */
using System.Collections.Generic;

/// <summary>
/// A stronger CooldownOnKills than the starter kind: a whole-number percentage of the power
/// cooldown per kill, 4% at level 1, 10% at level 11.
/// </summary>
public class MutationKillCooldown : Mutation
{
    private const float Base_Cooldown_Percent = 4;
    /// <summary>
    /// The step is fractional: level 2 gives 4 + 0.6 = 4.6, which FormatValue prints as 4.6 because
    /// no flag floors it.
    /// </summary>
    private const float Level_Cooldown_Percent = 0.6f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.KillCooldown;
        name = "Power Hunger";

        shopTier = 2;
        maxLevel = 11;
    }

    /// <summary>
    /// The text is the same as the starter kind's; only the numbers from GetDescValue differ.
    /// </summary>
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
