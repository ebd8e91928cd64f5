/*
 * Adds the basic damaging fly. One OrbiterNormal gizmo is pooled when assets are prepared.
 * DoCustomPreviewActions shows it through PreviewFly and stores it in _gizmo, and
 * DoCustomConfirmActions hands that same object to KeepPreviewFly. The damage at index 0 comes
 * from Base_Damage 30 with Level_Damage 5.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fly (GizmoOrbiterNormal) circles the beast and hits every enemy and projectile it touches.
/// </summary>
public class MutationOrbiter : Mutation
{
    private const float Base_Damage = 30;
    private const float Level_Damage = 5;

    /// <summary>
    /// Links preview to confirm by holding the fly object between the two calls.
    /// </summary>
    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.Orbiter;
        name = "Buzzing Fly";

        shopTier = 0;
        maxLevel = 11;
        // Marks this as a fly mutation, as every other Orbiter class here is.
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterNormal, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "A fly circles you, dealing <c>" + GetDescValue(0, showLevelAdd) + " damage</c> to enemies and projectiles it touches.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterNormalDamage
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
        _gizmo = PreviewFly(GizmoManager.GizmoType.OrbiterNormal);
    }

    /// <summary>
    /// Needs a preview first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        KeepPreviewFly(_gizmo);
    }
}
