using System.Collections.Generic;

/// <summary>
/// Index 0 max health, floored to whole hearts; index 1 percent of the power cooldown taken off
/// per kill, a whole-number percentage as CooldownOnKills is read.
/// </summary>
public class MutationMaxHealthCooldown : Mutation
{
    /// <summary>
    /// Floored: +1 health at levels 1 to 5, +2 from level 6, +3 at level 11.
    /// </summary>
    private const float Base_Max_Health = 1;
    private const float Level_Max_Health = 0.2f;
    private const float Base_Cooldown_Percent = 1;
    private const float Level_Cooldown_Percent = 0.2f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHealthCooldown;
        name = "Steady Heart";

        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Max Health <c>+" + GetDescValue(0, showLevelAdd) + "</c>." +
            "\nEach kill takes <c>" + GetDescValue(1, showLevelAdd) + "%</c> off the Power cooldown.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseMaxHealth,
            BehaviorType.CooldownOnKills
        };
    }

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
            Base_Cooldown_Percent
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Max_Health,
            Level_Cooldown_Percent
        };
    }
}
