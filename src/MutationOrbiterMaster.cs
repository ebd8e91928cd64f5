using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage added to every fly and bomb fly (each orbiter gizmo adds OrbiterMasteryDamage to its own).
/// An aura on the beast shows it.
/// </summary>
public class MutationOrbiterMaster : Mutation
{
    private const float Base_Damage = 10;
    private const float Level_Damage = 3;

    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterMaster;
        name = "Fly Master";

        shopTier = 3;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.AuraOrbiterMaster, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "All your flies deal <c>+" + GetDescValue(0, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterMasteryDamage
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
        _gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.AuraOrbiterMaster);
        MapManager.instance.ParentObjectToLoaderAtBeast(_gizmo, MapManager.MapLoader.LowPreview);
    }

    /// <summary>
    /// Parents the previewed aura to the beast, as the low-health aura is, so it follows the beast
    /// for the run. Needs a preview first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        _gizmo.transform.SetParent(GameManager.instance.activeBeastObject.transform, true);
    }
}
