/*
 * Adds a poisoning fly that follows the same gizmo flow as the other single flies. It pools one
 * OrbiterPoison gizmo, creates it through PreviewFly during preview and keeps it in _gizmo, then
 * hands it to KeepPreviewFly on confirm. Its one value, starting at 40 with a step of 8, feeds
 * OrbiterPoisonDamage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The value is the total poison damage the fly applies over its two seconds (Enemy.ApplyPoison).
/// </summary>
public class MutationOrbiterPoison : Mutation
{
    private const float Base_Damage = 40;
    private const float Level_Damage = 8;

    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterPoison;
        name = "Poison Fly";

        // Tier 1, the same as the bomb flies and above the tier 0 basic and frost flies.
        shopTier = 1;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterPoison, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // The two seconds is fixed wording; no value in this class sets that duration.
        return
            "A fly circles you, poisoning enemies for <c>" + GetDescValue(0, showLevelAdd) + " damage</c> over 2 seconds.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterPoisonDamage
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
        _gizmo = PreviewFly(GizmoManager.GizmoType.OrbiterPoison);
    }

    /// <summary>
    /// Needs a preview first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        KeepPreviewFly(_gizmo);
    }
}
