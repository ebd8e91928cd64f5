using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Index 0 damage; index 1 the fraction the fly slows enemies by (Enemy move speed times 1 minus
/// it), shown as a percent number.
/// </summary>
public class MutationOrbiterSlow : Mutation
{
    private const float Base_Damage = 15;
    private const float Level_Damage = 3;
    private const float Base_Slow = 0.3f;
    private const float Level_Slow = 0.02f;

    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterSlow;
        name = "Frost Fly";

        shopTier = 0;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterSlow, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Slow (index 1) is listed before damage (index 0).
        return
            "A fly circles you, slowing enemies by <c>" + GetDescValue(1, showLevelAdd) + "%</c>" +
            " and dealing <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterSlowDamage,
            BehaviorType.OrbiterSlowPercent
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Damage,
            Base_Slow
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Damage,
            Level_Slow
        };
    }

    /// <summary>
    /// Damage as is; slow times 100: 0.3 to 30.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            Base_Damage,
            30
        };
    }

    /// <summary>
    /// Likewise 3, and 0.02 to 2.
    /// </summary>
    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            Level_Damage,
            2
        };
    }

    protected override void DoCustomPreviewActions()
    {
        _gizmo = PreviewFly(GizmoManager.GizmoType.OrbiterSlow);
    }

    /// <summary>
    /// Needs a preview first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        KeepPreviewFly(_gizmo);
    }
}
