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
            15,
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
            3,
            2
        };
    }

    /// <summary>
    /// Nothing else spawns this fly, so the preview makes it: above the beast, as the bomb
    /// orbiters start, circling on the high preview loader.
    /// </summary>
    protected override void DoCustomPreviewActions()
    {
        Vector3 spawnerPos = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        _gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterSlow);
        MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.HighPreview, spawnerPos, Quaternion.identity);
        _gizmo.PlaceAtAngleAroundBeast(0);
    }

    /// <summary>
    /// Moves the previewed fly to the high loader so it stays for the run. Needs a preview
    /// first; otherwise _gizmo is null.
    /// </summary>
    protected override void DoCustomConfirmActions()
    {
        MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.High,
            _gizmo.transform.localPosition, _gizmo.transform.localRotation, true, true);
    }
}
