/*
 * Defines a tier-1 power mutation that summons lightning strikes, starting at 2 and adding 1 per
 * level up to level 6. It pools lightning gizmos ahead of use. Its preview spawns the current
 * strike count around the active beast, so the player sees the effect before choosing.
 */
using System.Collections.Generic;

public class MutationSpecialLightning : Mutation 
{
    private const float Base_Lightning_Count = 2;
    private const float Level_Lightning_Count = 1;

    protected override void InitMutationProperties()
    {
        mutId = MutId.SpecialLightning;
        name = "Tesla Blast";

        shopTier = 1;
        maxLevel = 6;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Lightning, 2);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "Use Power: Summon <c>" + GetDescValue(0, showLevelAdd) + " lightning strikes</c>.";
	}

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
		{
			BehaviorType.SpecialLightningCount
		};
    }

    protected override List<float> GetBaseValuesStatic()
	{
		return new List<float>
		{
            Base_Lightning_Count
		};
	}

	protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
			Level_Lightning_Count
		};
	}

    protected override void DoCustomPreviewActions()
    {
        // The cast truncates the behavior value to a whole strike count.
        var totalLightning = (int) GetBehaviorValue(BehaviorType.SpecialLightningCount);
        GameManager.instance.activeBeastClass.SpawnRandomLightning(totalLightning);
    }
}
