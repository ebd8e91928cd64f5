using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fly (GizmoOrbiterNormal) circles the beast and hits every enemy and projectile it touches.
/// </summary>
public class MutationOrbiter : Mutation
{
    private const float Base_Damage = 30;
    private const float Level_Damage = 5;

    private GameObject _gizmo;

    protected override void InitMutationProperties()
    {
        mutId = MutId.Orbiter;
        name = "Buzzing Fly";

        shopTier = 0;
        maxLevel = 11;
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

    /// <summary>
    /// Nothing else spawns this fly, so the preview makes it: above the beast, as the bomb
    /// orbiters start, circling on the high preview loader.
    /// </summary>
    protected override void DoCustomPreviewActions()
    {
        Vector3 spawnerPos = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        _gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterNormal);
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
