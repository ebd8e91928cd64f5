/*
 * Defines a low-health shield mutation with two behaviours. Index 0 is a constant 1 that marks the
 * shield as present, and index 1 is its duration in seconds, which grows per level.
 * PoolMutationAssets pools one shield gizmo and one burst gizmo.
 */
using System.Collections.Generic;

public class MutationLowHpShield : Mutation
{
    /// <summary>
    /// The duration is 5 + 1 * (level - 1): 5 s at level 1 and 15 s at level 11.
    /// </summary>
    private const float Base_Duration = 5;
    private const float Level_Duration = 1;

    protected override void InitMutationProperties()
    {
        mutId = MutId.LowHpShield;
        name = "Survival Shield";

        shopTier = 2;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Shield, 1);
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.ShieldBurst, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Index 1 is read because index 0 is only the flag; at level 2 with showLevelAdd this
        // shows "6 (+1)".
        return
            "At 1 Health: Gain a shield that explodes when hit. Lasts <c>" + GetDescValue(1, showLevelAdd) + " seconds</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.LowHpShield,
            BehaviorType.LowHpShieldDuration
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            1,
            Base_Duration
        };
    }

    /// <summary>
    /// A step of 0 keeps the flag at index 0 at 1 at every level.
    /// </summary>
    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            0,
            Level_Duration
        };
    }
}
