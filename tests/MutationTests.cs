using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The mutations the game makes (MutationManager.InitializeAllMutations) and the manager's own cost
// table; the manager's object is the only part of the scene that the price rule reads.
public class MutationTests
{
    [Fact] public void ValueIsBasePlusLevelStepFlooredWhereFlagged() { Isolated.Run(GetType(), nameof(ValueRule)); }
    [Fact] public void PriceComesFromTierRowAndLevelColumn() { Isolated.Run(GetType(), nameof(PriceRule)); }
    [Fact] public void OnlyUnlockedMutationsNotYetChosenAreOffered() { Isolated.Run(GetType(), nameof(ValidRule)); }

    // Every kind gives each of its behaviours a value and a description at every level; then the
    // rule itself on kinds with plain, floored and mixed values.
    public static void ValueRule()
    {
        MutationManager manager = Manager();
        foreach (Mutation mutation in manager.GetAllMutations().Values)
        {
            for (int level = 1; level <= mutation.maxLevel; level++)
            {
                mutation.currentLevel = level;
                foreach (Mutation.BehaviorType behavior in mutation.behaviors) mutation.GetBehaviorValue(behavior);
                Assert.DoesNotContain("<c>", mutation.GetDescription(true));
            }
        }

        Mutation damage = At(manager, Mutation.MutId.Damage, 1);
        Assert.Equal(15f, damage.GetBehaviorValue(Mutation.BehaviorType.IncreaseWeaponDamage));
        Assert.Equal(0f, damage.GetBehaviorValue(Mutation.BehaviorType.IncreaseDamage));
        Assert.Equal(65f, At(manager, Mutation.MutId.Damage, 11).GetBehaviorValue(Mutation.BehaviorType.IncreaseWeaponDamage));

        // Health floored (1 + 0.2 per level), crit power not (0.2 + 0.05 per level).
        Mutation hardy = At(manager, Mutation.MutId.MaxHealthCrit, 5);
        Assert.Equal(1f, hardy.GetBehaviorValue(Mutation.BehaviorType.IncreaseMaxHealth));
        Assert.Equal(0.4f, hardy.GetBehaviorValue(Mutation.BehaviorType.IncreaseCritPower), 4);
        Assert.Equal(2f, At(manager, Mutation.MutId.MaxHealthCrit, 6).GetBehaviorValue(Mutation.BehaviorType.IncreaseMaxHealth));

        // Count floored (1 + 0.34 per level), cooldown not (15 - 0.5 per level).
        Mutation worms = At(manager, Mutation.MutId.Wormhole, 3);
        Assert.Equal(1f, worms.GetBehaviorValue(Mutation.BehaviorType.WormholeCount));
        Assert.Equal(14.5f, At(manager, Mutation.MutId.Wormhole, 2).GetBehaviorValue(Mutation.BehaviorType.WormholeCooldown));
        Assert.Equal(2f, At(manager, Mutation.MutId.Wormhole, 4).GetBehaviorValue(Mutation.BehaviorType.WormholeCount));
    }

    // Row = shop tier, column = levels already bought; nothing to buy at max level.
    public static void PriceRule()
    {
        MutationManager manager = Manager();
        Assert.Equal(50, At(manager, Mutation.MutId.Damage, 1).priceForNextLevel);
        Assert.Equal(450, At(manager, Mutation.MutId.Damage, 6).priceForNextLevel);
        Assert.Equal(1550, At(manager, Mutation.MutId.Damage, 10).priceForNextLevel);
        Assert.Equal(0, At(manager, Mutation.MutId.Damage, 11).priceForNextLevel);
        Assert.Equal(250, At(manager, Mutation.MutId.HitStun, 0).priceForNextLevel);
        Assert.Equal(1300, At(manager, Mutation.MutId.Wormhole, 3).priceForNextLevel);
        Assert.Equal(5000, At(manager, Mutation.MutId.RepeatWave, 0).priceForNextLevel);
        Assert.Equal(0, At(manager, Mutation.MutId.RepeatWave, 1).priceForNextLevel);
        Assert.Equal(0, At(manager, Mutation.MutId.SpecialLightning, 6).priceForNextLevel);
    }

    // A locked mutation (level 0) is never offered, an unlocked one until the run has chosen it.
    public static void ValidRule()
    {
        MutationManager manager = Manager();
        foreach (Mutation mutation in manager.GetAllMutations().Values) mutation.currentLevel = 0;
        Mutation damage = At(manager, Mutation.MutId.Damage, 0);
        Assert.False(damage.IsValidForBeast());

        damage.currentLevel = 1;
        At(manager, Mutation.MutId.NovaBomb, 11);
        Assert.True(damage.IsValidForBeast());
        Assert.Equal(2, manager.GetMutationChoicePoolCount());

        damage.isActive = true;
        Assert.False(damage.IsValidForBeast());
        Assert.Equal(1, manager.GetMutationChoicePoolCount());
    }

    static MutationManager Manager()
    {
        MutationManager manager = new GameObject("MutationManager").AddComponent<MutationManager>();
        manager.InitializeAllMutations();
        return manager;
    }

    static Mutation At(MutationManager manager, Mutation.MutId mutId, int level)
    {
        Mutation mutation = manager.GetMutationById(mutId);
        mutation.currentLevel = level;
        return mutation;
    }
}
