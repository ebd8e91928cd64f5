/*
 * Grants one behaviour, extra seconds of post-hit invincibility, which the description shows
 * directly from the static lists.
 */
using System.Collections.Generic;

/// <summary>
/// Seconds added to the beast's invincibility after a hit (0.5 before mutations).
/// </summary>
public class MutationHitInvincibility : Mutation
{
    /// <summary>
    /// The value is 0.5 + 0.1 * (level - 1): 0.5 s at level 1 and 1.5 s at level 11. FormatValue's
    /// "0.##" trims float noise, so level 4 shows 0.8.
    /// </summary>
    private const float Base_Seconds = 0.5f;
    private const float Level_Seconds = 0.1f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.HitInvincibility;
        name = "Tough Hide";

        shopTier = 4;
        // Tier 4 selects row 4 of the cost matrix for every level's price.
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // While locked (level 0), this still shows level 1's 0.5 seconds, because GetDescValue
        // raises the level to at least 1.
        return
            "After a hit, stay invincible <c>" + GetDescValue(0, showLevelAdd) + " seconds</c> longer.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.HitInvincibility
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Seconds
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Seconds
        };
    }
}
