/*
 * Defines a power mutation that summons charging bugs, each dealing damage, with count and damage
 * set by index in the behavior, floor, base and level lists. The preview spawns the current bug
 * count on the LowPreview loader. Unlike the mine mutation, it keeps no reference to them and has
 * no confirm step.
 */
using System.Collections.Generic;

public class MutationSpecialScuttlebug : Mutation 
{
	private const float Base_Bug_Count = 2;
	private const float Level_Bug_Count = 0.2f;
	private const float Base_Damage = 100f;
	private const float Level_Damage = 15;
	
	protected override void InitMutationProperties()
	{
		mutId = MutId.SpecialScuttlebug;
		name = "Bug Charge";

	    shopTier = 0;
		maxLevel = 11;
	}

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Scuttlebug, 1);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "Use Power: Summon <c>" + GetDescValue(0, showLevelAdd) +
		    " charging bug(s)</c>. Each deals <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
	}

	protected override List<BehaviorType> GetBehaviors()
	{
		return new List<BehaviorType>
		{
			BehaviorType.SpecialScuttleBugCount,
            BehaviorType.SpecialScuttlebugDamage
		};
	}
	
	/// <summary>
	/// Only the count is floored, so a 0.2 level gain in bugs shows as a whole number, while damage
	/// is left as is.
	/// </summary>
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
            Base_Bug_Count, 
            Base_Damage
		};
	}

	protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
			Level_Bug_Count,
            Level_Damage
		};
	}

    protected override void DoCustomPreviewActions()
    {
        var beast = GameManager.instance.activeBeastClass;
	    // Casting to int truncates any fractional count.
	    var totalBugs = (int) GetBehaviorValue(BehaviorType.SpecialScuttleBugCount);

        beast.SpawnRandomScuttlebugs(totalBugs, MapManager.MapLoader.LowPreview);
    }
}
