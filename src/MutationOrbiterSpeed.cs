/*
 * Adds a fly whose orbit speeds up as the combo grows. This mutation supplies only its damage, 25
 * with a step of 5, as OrbiterSpeedDamage; no value here sets the speed-up. The gizmo follows the
 * pool, preview and confirm order: PreviewFly fills _gizmo and KeepPreviewFly keeps it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fly (GizmoOrbiterSpeed) circles faster as the combo grows; this is its damage.
/// </summary>
public class MutationOrbiterSpeed : Mutation
{
    private const float Base_Damage = 25;
    private const float Level_Damage = 5;

    /// <summary>
    /// Set only by DoCustomPreviewActions and read only by DoCustomConfirmActions.
    /// </summary>
    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterSpeed;
        name = "Racing Fly";

        shopTier = 2;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterSpeed, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The speed-up is described in words only, since the lists below hold no speed value.
        return
            "A fly circles you, dealing <c>" + GetDescValue(0, showLevelAdd) + " damage</c>. It flies faster as your combo grows.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterSpeedDamage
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

    protected override void DoCustomPreviewActions()
    {
        _gizmo = PreviewFly(GizmoManager.GizmoType.OrbiterSpeed);
    }

    /// <summary>
    /// Needs a preview first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        KeepPreviewFly(_gizmo);
    }
}
