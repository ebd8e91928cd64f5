/*
 * Defines a single-level, shop-tier-3 mutation whose one behavior skips the next wave, with a
 * value of 1 and no per-level gain.
 */
using System.Collections.Generic;

public class MutationSkipWave : Mutation 
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.SkipWave;
        name = "Chameleon Skin";

        shopTier = 3;
        maxLevel = 1;
    }

    /// <summary>
    /// The text reads no level values, so showLevelAdd has no effect on it.
    /// </summary>
    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "Use temporary stealth to skip next wave. Can't sneak past the final area.";
	}

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
		{
			BehaviorType.SkipWave
		};
    }

	protected override List<float> GetBaseValuesStatic()
	{
		return new List<float>
		{
			1f
		};
	}

	protected override List<float> GetLevelValuesStatic()
	{
		return new List<float>
		{
			0f
		};
	}
}
