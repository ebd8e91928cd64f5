using System.Collections.Generic;

/// <summary>
/// HitStunIncreasePercent is a fraction: the stun after knockback lasts (1 + value) times as long.
/// The description lists give percent numbers for display.
/// </summary>
public class MutationHitStun : Mutation
{
    private const float Base_Stun_Increase = 0.5f;
    private const float Level_Stun_Increase = 0.1f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.HitStun;
        name = "Stunning Blows";

        shopTier = 1;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Enemies you knock back stay stunned <c>" + GetDescValue(0, showLevelAdd) + "%</c> longer.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.HitStunIncreasePercent
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Stun_Increase
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Stun_Increase
        };
    }

    /// <summary>
    /// Must match the static value times 100: 0.5 to 50.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            50
        };
    }

    /// <summary>
    /// Likewise 0.1 to 10.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            10
        };
    }
}
