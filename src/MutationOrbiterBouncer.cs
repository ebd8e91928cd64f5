using System.Collections.Generic;

/// <summary>
/// Index 0 is the combo step: the beast releases 2 bouncing bombs at every multiple of it, so it
/// is floored to a whole number. Index 1 is each bomb's damage.
/// </summary>
public class MutationOrbiterBouncer : Mutation
{
    /// <summary>
    /// Negative step: every 20 combo at level 1, every 10 at level 11.
    /// </summary>
    private const float Base_Combo = 20;
    private const float Level_Combo = -1;
    private const float Base_Damage = 100;
    private const float Level_Damage = 20;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterBouncer;
        name = "Bouncing Bombs";

        shopTier = 2;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterBouncer, 2);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Every <c>" + GetDescValue(0, showLevelAdd) + " combo</c>: Release 2 bouncing bombs." +
            " Each deals <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterBouncerCombo,
            BehaviorType.OrbiterBouncerDamage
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
            Base_Combo,
            Base_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Combo,
            Level_Damage
        };
    }

    protected override void DoCustomPreviewActions()
    {
        // Two, as many as the beast releases at each combo step.
        beastClass.SpawnBouncyBombs(2, MapManager.MapLoader.HighPreview);
    }
}
