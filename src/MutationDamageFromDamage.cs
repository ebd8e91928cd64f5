/*
 * Gives one flat-damage behaviour that grows by a fixed step per shop level; the description reads
 * the static lists directly, with no unit conversion.
 */
using System.Collections.Generic;

/// <summary>
/// Each health loss adds this flat damage to the beast's bonus damage for the rest of the run.
/// </summary>
public class MutationDamageFromDamage : Mutation
{
    /// <summary>
    /// The value is 10 + 2 * (level - 1): 10 at level 1 and 30 at level 11. It is not floored, but
    /// whole steps keep it whole.
    /// </summary>
    private const float Base_Damage = 10;
    private const float Level_Damage = 2;

    protected override void InitMutationProperties()
    {
        mutId = MutId.DamageFromDamage;
        name = "Pain Fuel";

        shopTier = 3;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // GetDescValue(0) reads index 0 of the same lists, so at level 3 with showLevelAdd it
        // yields "14 (+2)", the "(+2)" in green.
        return
            "On Health Loss: Damage <c>+" + GetDescValue(0, showLevelAdd) + "</c> for the rest of the run.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.DamageUpFromDamage
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Damage
        };
    }
}
