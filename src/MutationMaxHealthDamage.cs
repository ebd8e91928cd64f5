/*
 * Raises max health and damage together from one mutation. GetBehaviors, GetIsFlooredValues and
 * the base and level lists are parallel by index, and GetRawDescription reads both entries through
 * GetDescValue.
 */
using System.Collections.Generic;

/// <summary>
/// Index 0 max health, floored to whole hearts; index 1 flat damage for all hits.
/// </summary>
public class MutationMaxHealthDamage : Mutation
{
    /// <summary>
    /// Floored: +1 health at levels 1 to 5, +2 from level 6, +3 at level 11.
    /// </summary>
    private const float Base_Max_Health = 1;
    private const float Level_Max_Health = 0.2f;
    private const float Base_Damage = 10;
    private const float Level_Damage = 3;

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthDamage;
        name = "Brute Strength";

        // Tier 0, the same tier as the basic and frost flies.
        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The + sign is written into the text, so GetDescValue supplies only the number, and each
        // number sits inside <c> tags.
        return
            "Max Health <c>+" + GetDescValue(0, showLevelAdd) + "</c>." +
            "\nDamage <c>+" + GetDescValue(1, showLevelAdd) + "</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseMaxHealth,
            BehaviorType.IncreaseDamage
        };
    }

    /// <summary>
    /// Only health is floored. Damage is left unfloored, though its 10 and 3 already give whole
    /// numbers.
    /// </summary>
    protected override List<bool> GetIsFlooredValues()
    {
        return new List<bool>
        {
            true,
            false
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Max_Health,
            Base_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Max_Health,
            Level_Damage
        };
    }
}
