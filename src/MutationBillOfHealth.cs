/*
 * Defines a mutation whose two behaviours each read 1 at its only level, so summed beast totals
 * see both as switched on.
 */
using System.Collections.Generic;

/// <summary>
/// Single-level mutation with two on flags: heal to full when chosen, and health bots heal
/// double.
/// </summary>
public class MutationBillOfHealth : Mutation
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.BillOfHealth;
        name = "Clean Bill of Health";

        shopTier = 3;
        // With maxLevel 1, priceForNextLevel is 0 once bought, and GetDescValue never adds a
        // next-level suffix.
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The text has no value tags, so showLevelAdd is ignored and GetDescription's colour
        // replacement changes nothing.
        return
            "Heal to full Health right away. Health bots heal you twice as much.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseHealthToMax,
            BehaviorType.DoubleHealthGains
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            1,
            1
        };
    }

    /// <summary>
    /// Zero steps keep both values at 1 at every level: 1 + 0 * (level - 1).
    /// </summary>
    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            0,
            0
        };
    }
}
