using System.Collections.Generic;

/// <summary>
/// Single-level mutation; the beast only checks that the behaviour is present (base 1 as an on
/// flag) and creates its low-health aura on reaching 1 health.
/// </summary>
public class MutationLowHpDamage : Mutation
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.LowHpDamage;
        name = "Last Stand";

        shopTier = 2;
        maxLevel = 1;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.AuraLowHpDamage, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "At 1 Health: A burning aura surrounds you, hurting nearby enemies.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.LowHpDamage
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
        return new List<float>
        {
            0
        };
    }
}
