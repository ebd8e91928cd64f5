using System.Collections.Generic;

/// <summary>
/// Index 0 bomb fly count, floored; index 1 damage. The beast spawns them 1 second into each
/// power.
/// </summary>
public class MutationOrbiterBomb : Mutation
{
    /// <summary>
    /// With floor, 2 bomb flies become 3 only after five levels of 0.2.
    /// </summary>
    private const float Base_Bomb_Count = 2;
    private const float Level_Bomb_Count = 0.2f;
    private const float Base_Damage = 100;
    private const float Level_Damage = 20;

    protected override void InitMutationProperties()
    {
        mutId = MutId.OrbiterBomb;
        name = "Bomb Flies";

        shopTier = 1;
        maxLevel = 11;
        isFlyMutation = true;
    }

    public override void PoolMutationAssets()
    {
        GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterBomb, 2);
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Use Power: <c>" + GetDescValue(0, showLevelAdd) + " bomb fly(s)</c> circle you." +
            " Each explodes for <c>" + GetDescValue(1, showLevelAdd) + " damage</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.OrbiterBombCount,
            BehaviorType.OrbiterBombDamage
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
            Base_Bomb_Count,
            Base_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Bomb_Count,
            Level_Damage
        };
    }

    protected override void DoCustomPreviewActions()
    {
        // Cast truncates, matching the floored count. The preview bombs leave with the preview
        // loader; the power spawns them in the run.
        var totalBombs = (int) GetBehaviorValue(BehaviorType.OrbiterBombCount);
        beastClass.SpawnRandomBombOrbiters(totalBombs, MapManager.MapLoader.HighPreview);
    }
}
