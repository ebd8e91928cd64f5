/*
 * Unlocks the extra health bot behavior. It has no level curve and fixed text, and it creates no
 * gizmo or preview.
 */
using System.Collections.Generic;

/// <summary>
/// Single-level mutation; base 1 flags MoreHealthBots, so each wave spawns one more health bot.
/// </summary>
public class MutationMoreHealthBots : Mutation
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.MoreHealthBots;
        name = "Health Bot Beacon";

        shopTier = 3;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The text takes nothing from GetDescValue, so showLevelAdd has no effect here.
        return
            "One more health bot appears every wave.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.MoreHealthBots
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            1
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        // A zero step means a higher level could not change the flag, even if maxLevel were
        // raised.
        return new List<float>
        {
            0
        };
    }
}
