/*
 * Defines a tier-1 mutation that spawns a weakness pool on a timer, from a 20-second base cooldown
 * with a per-level value of -1. Preview places one pool on the LowPreview loader and stores it in
 * _gizmos. Confirm moves every stored pool to the Lowest loader with its local position and
 * rotation kept, so confirm must come after preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationTimedWeaknessPool : Mutation 
{
    private const float Base_Pool_Cooldown = 20;
    private const float Level_Pool_Cooldown = -1;

    /// <summary>
    /// Preview pools waiting to be moved on confirm.
    /// </summary>
    private List<GameObject> _gizmos;

    protected override void InitMutationProperties()
    {
        mutId = MutId.TimedWeaknessPool;
        name = "Ebbing Pool";

        shopTier = 1;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.WeaknessPool, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
        return "Spawn a weakness pool every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>. Weakness guarantees crits.";
	}

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.WeaknessPoolCooldown
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Pool_Cooldown
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Pool_Cooldown
        };
    }

    protected override void DoCustomPreviewActions()
    {
        var beast = GameManager.instance.activeBeastClass;
        // Always one pool whatever the level, since the level only feeds the cooldown.
        _gizmos = beast.SpawnRandomWeaknessPools(1, MapManager.MapLoader.LowPreview);
    }

    protected override void DoCustomConfirmActions()
    {
        for (var i = 0; i < _gizmos.Count; ++i)
        {
            var gizmo = _gizmos[i];

            MapManager.instance.ParentObjectToLoader(gizmo, MapManager.MapLoader.Lowest,
                gizmo.transform.localPosition, gizmo.transform.localRotation, true, true);
        }
    }
}
