/*
 * Grants a damage blast on the first hit while at full health. Its single value at index 0 feeds
 * MaxHpBlastDamage, and one blast gizmo is pooled when assets are prepared.
 */
using System.Collections.Generic;

/// <summary>
/// At full health, the first enemy an attack hits releases a blast dealing this damage.
/// </summary>
public class MutationMaxHpBlast : Mutation
{
    private const float Base_Damage = 100;
    private const float Level_Damage = 20;

    protected override void InitMutationProperties()
    {
        mutId = MutId.MaxHpBlast;
        name = "Full Health Blast";

        // Tier 4 is the highest shop tier among these mutations.
        shopTier = 4;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.MaxHpBlast, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Only index 0 is shown, and it has no + sign because it is the blast's own damage, not a
        // bonus added to something else.
        return
            "At Full Health: Your first hit on an enemy sends out a blast dealing <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.MaxHpBlastDamage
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
