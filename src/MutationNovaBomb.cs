/*
 * Defines the tier-4 Nova Bomb mutation. It has one NovaBombDamage value built from the constants
 * below, plus a pool of one gizmo that PoolMutationAssets sets up.
 */
using System.Collections.Generic;

/// <summary>
/// A critical hit that kills leaves a nova bomb; this is the total burn damage it gives each
/// enemy over 3 seconds (Enemy.ApplyBurning).
/// </summary>
public class MutationNovaBomb : Mutation
{
    private const float Base_Burn_Damage = 50;
    /// <summary>
    /// Level 6 gives 50 + 10 * 5 = 100, and level 11 gives 150. At level 11 the price for a next
    /// level is 0.
    /// </summary>
    private const float Level_Burn_Damage = 10;

    protected override void InitMutationProperties()
    {
        mutId = MutId.NovaBomb;
        name = "Nova Bomb";

        shopTier = 4;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        // This pools only a single NovaBomb gizmo.
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.NovaBomb, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Critical Kills: Leave a nova bomb that slows enemies and burns them for <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.NovaBombDamage
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Burn_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Burn_Damage
        };
    }
}
