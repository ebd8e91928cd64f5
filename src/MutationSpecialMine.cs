/*
 * Defines a power mutation that creates mines dealing damage, with count and damage paired by
 * index across the behavior, floor, base and level lists. Previewing spawns the mines on the
 * LowPreview loader and keeps them in _gizmos. Confirming then moves each one to the Lowest loader
 * at the same local position and rotation, so confirmation depends on a preview having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutationSpecialMine : Mutation 
{
	private const float Base_Mine_Count = 2;
	/// <summary>
	/// A fractional per-level step on a floored count means the mine count rises only after several
	/// levels add up to a whole number.
	/// </summary>
	private const float Level_Mine_Count = 0.2f;
    private const float Base_Damage = 100f;
    private const float Level_Damage = 25;
	
    /// <summary>
    /// Holds the preview mines between the preview step and the confirm step.
    /// </summary>
    private List<GameObject> _gizmos;

	protected override void InitMutationProperties()
	{
		mutId = MutId.SpecialMines;
		name = "Minefield";

	    shopTier = 0;
		maxLevel = 11;
	}

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Mine, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "Use Power: Create <c>" + GetDescValue(0, showLevelAdd) +
		    " mine(s)</c>. Each deals <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
	}

	protected override List<BehaviorType> GetBehaviors()
	{
		return new List<BehaviorType>
		{
			BehaviorType.SpecialMinesCount, 
            BehaviorType.SpecialMinesDamage
		};
	}

	protected override List<bool> GetIsFlooredValues()
	{
		return new List<bool>
		{
			true, 
            false
		};
	}

	protected override List<float> GetBaseValuesStatic()
	{
		return new List<float>
		{
            Base_Mine_Count, 
            Base_Damage
		};
	}

	protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
            Level_Mine_Count, 
            Level_Damage
		};
	}

    protected override void DoCustomPreviewActions()
    {
        var beast = GameManager.instance.activeBeastClass;
        var totalMines = (int) GetBehaviorValue(BehaviorType.SpecialMinesCount);

        _gizmos = beast.SpawnRandomMines(totalMines, MapManager.MapLoader.LowPreview);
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
