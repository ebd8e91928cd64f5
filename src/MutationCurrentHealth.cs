using System.Collections.Generic;

/// <summary>
/// Heals once, when chosen (Beast.AddMutation); the beast truncates the value to whole health.
/// </summary>
public class MutationCurrentHealth : Mutation
{
    /// <summary>
    /// Floored: 1 health at levels 1 to 5, 2 from level 6, 3 at level 11.
    /// </summary>
    private const float Base_Health = 1;
    private const float Level_Health = 0.2f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.CurrentHealth;
        name = "Second Wind";

        shopTier = 0;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Heal <c>" + GetDescValue(0, showLevelAdd) + " Health</c> right away.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseCurrentHealth
        };
    }

    protected override List<bool> GetIsFlooredValues()
    {
        return new List<bool>
        {
            true
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Health
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Health
        };
    }
}
