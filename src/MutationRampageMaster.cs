/*
 * Defines a shop-tier-4 mutation, capped at level 11, that raises rampage scrap and the rampage
 * time limit. Its behavior list, static values, per-level values and description values are all
 * kept in the same order, time first and scrap second. That order is why the description asks for
 * index 1 for the scrap line and index 0 for the time line.
 */
using System.Collections.Generic;

public class MutationRampageMaster : Mutation 
{
    private const float Base_Time_Increase = 0.1f;
    private const float Level_Time_Increase = 0.04f;
    private const float Base_Scrap_Increase = 0.2f;
    private const float Level_Scrap_Increase = 0.08f;

    protected override void InitMutationProperties()
    {
        mutId = MutId.RampageMaster;
        name = "Total Rampage";

        shopTier = 4;
        maxLevel = 11;
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
        return
            "Rampage Scrap <c>+" + GetDescValue(1, showLevelAdd) + "%</c>." +
            "\nRampage time limit <c>+" + GetDescValue(0, showLevelAdd) + "%</c>.";
	}

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseRampageTimer, 
            BehaviorType.IncreaseRampageScrap
        };
    }

    protected override List<float> GetBaseValuesStatic()
	{
		return new List<float>
		{
            Base_Time_Increase, 
            Base_Scrap_Increase
        };
    }

    protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
            Level_Time_Increase,
            Level_Scrap_Increase
		};
	}

    /// <summary>
    /// Display values are the static values scaled by 100 for the percent text, so 0.1 becomes 10
    /// and 0.2 becomes 20.
    /// </summary>
    protected override List<float> GetBaseValuesDescription()
    {
        return new List<float>
        {
            10,
            20
        };
    }

    protected override List<float> GetLevelValuesDescription()
    {
        return new List<float>
        {
            4,
            8
        };
    }
}
