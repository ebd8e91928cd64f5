/*
 * Defines a single-level, shop-tier-4 mutation whose only behavior repeats the upcoming wave.
 */
using System.Collections.Generic;

public class MutationRepeatWave : Mutation 
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.RepeatWave;
        name = "Time Loop";

        shopTier = 4;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
	{
		return
		    "Repeat upcoming wave twice. Can't repeat final area.";
	}

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
		{
			BehaviorType.RepeatWave
		};
    }

	/// <summary>
	/// The value is 1 with no per-level gain, since maxLevel is 1 and there is nothing to scale.
	/// </summary>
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
