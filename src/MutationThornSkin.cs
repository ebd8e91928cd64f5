/*
 * Defines a mutation that makes thorns burst from the ground when the beast loses health, starting
 * at 100 damage with a per-level value of 30. It pools four thorn gizmos. Its preview spawns
 * thorns around the beast through the inherited beastClass field rather than through the game
 * manager.
 */
using System.Collections.Generic;

public class MutationThornSkin : Mutation 
{
	private const float Base_Damage = 100;
	private const float Level_Damage = 30;
	
	protected override void InitMutationProperties()
	{
		mutId = MutId.ThornSkin;
		name = "Spiked Skin";

	    shopTier = 0;
		maxLevel = 11;
	}

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Thorns, 4);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "On Health Loss: Thorns explode from the ground, dealing <c>" +
		    GetDescValue(0, showLevelAdd) + " damage</c>.";
	}

	protected override List<BehaviorType> GetBehaviors()
	{
		return new List<BehaviorType>
		{
			BehaviorType.Thorns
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
        beastClass.SpawnThornsAroundBeast();
    }
}
