/*
 * Defines a mutation that summons lightning on a timer, with the cooldown as its only scaled
 * value. The strike count is fixed at 2 in both the description text and the preview, matching the
 * two lightning gizmos it pools.
 */
using System.Collections.Generic;

public class MutationTimedLightning : Mutation 
{
	private const float Base_Lightning_Cooldown = 10;
	/// <summary>
	/// The per-level value is negative, so levels work against the 10-second base cooldown instead
	/// of adding to it.
	/// </summary>
	private const float Level_Lightning_Cooldown = -0.5f;
	
	protected override void InitMutationProperties()
	{
		mutId = MutId.TimedLightning;
		name = "Lightning Storm";

		shopTier = 0;
		maxLevel = 11;
	}

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Lightning, 2);
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
			"Summon 2 lightning strikes every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>.";
	}

	protected override List<BehaviorType> GetBehaviors()
	{
		return new List<BehaviorType>
		{
			BehaviorType.TimedLightningCooldown
		};
	}

	protected override List<float> GetBaseValuesStatic()
	{
		return new List<float>
		{
            Base_Lightning_Cooldown
		};
	}

	protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
			Level_Lightning_Cooldown
		};
	}
	
	protected override void DoCustomPreviewActions()
	{
		GameManager.instance.activeBeastClass.SpawnRandomLightning(2);
	}
}
