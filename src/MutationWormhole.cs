/*
 * Defines a tier-2 mutation that summons worms on a cooldown, with the cooldown at index 0 and a
 * floored worm count at index 1. The preview computes the worm count itself from the constants and
 * currentLevel. It lays each worm along a different lane on the LowPreview loader and keeps them
 * in _gizmos. Confirm then moves them to the Lowest loader, keeping local position and rotation,
 * so it depends on a preview having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationWormhole : Mutation 
{
    private const float Base_Cooldown = 15f;
    private const float Level_Cooldown = -0.5f;

    private const float Base_Count = 1f;
    private const float Level_Count = 0.34f;

    private List<GameObject> _gizmos; 

    protected override void InitMutationProperties()
    {
        mutId = MutId.Wormhole;
        name = "Worm Hole";

        shopTier = 2;
        maxLevel = 11;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Wormhole, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return "Summon <c>" + GetDescValue(1, showLevelAdd) + " worm(s)</c> to deal massive " +
            "damage every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
		{
            BehaviorType.WormholeCooldown,
            BehaviorType.WormholeCount
		};
    }

    protected override List<bool> GetIsFlooredValues()
    {
        return new List<bool>
        {
            false,
            true
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
		{
            Base_Cooldown,
            Base_Count
		};
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
		{
			Level_Cooldown,
            Level_Count
		};
    }

    protected override void DoCustomPreviewActions()
    {
        base.DoCustomPreviewActions();

        // Floored linear growth: level 1 gives 1; level 3 gives 1.68, so 1; level 4 gives 2.02, so
        // 2; and level 11 gives 4.4, so 4.
        var totalWormholes = Mathf.FloorToInt(Base_Count + Level_Count * (currentLevel - 1));

        // The starting lane is random, and each later worm takes the lane after the previous one.
        var spawner = MapManager.instance.GetRandomLaneSpawner();

        _gizmos = new List<GameObject>();

        for (var i = 0; i < totalWormholes; ++i)
        {
            var gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Wormhole);

            var position = MapManager.instance.GetSpawnLocalPosition(spawner);
            MapManager.instance.ParentObjectToLoader(gizmo, MapManager.MapLoader.LowPreview,
                position, Quaternion.identity, true, false);

            // Runs after parenting, so it adjusts the spawn-point placement using a distance of 10
            // from the beast.
            gizmo.PlaceAtDistanceFromBeast(10f);

            _gizmos.Add(gizmo);

            spawner = MapManager.instance.GetNextLaneSpawner(spawner);
        }
    }

    protected override void DoCustomConfirmActions()
    {
        base.DoCustomConfirmActions();

        for (var i = 0; i < _gizmos.Count; ++i)
        {
            var gizmo = _gizmos[i];

            MapManager.instance.ParentObjectToLoader(gizmo, MapManager.MapLoader.Lowest,
                gizmo.transform.localPosition, gizmo.transform.localRotation, true, true);
        }
    }
}
