using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ChangesComeBackAfterRestart()
    {
        Isolated.Run(GetType(), nameof(ChangeValues));
        Isolated.Run(GetType(), nameof(ReadChangedValues));
    }

    // Loads the defaults, then a player with BioBits won in a first run (the precondition) buys a
    // mutation level in the shop, unlocks Salamancer and buys a Health serum; the game saves each.
    // The session time is unknown, so the save holds no ad or daily reward times.
    public static void ChangeValues()
    {
        Play.Start(timeService: false);
        Assert.Equal(0, PlayerManager.instance.totalBioBits);
        Assert.False(Beast(BeastManager.BeastType.Salamancer).isUnlocked);
        Assert.Equal(1, MutationManager.instance.GetMutationById(Mutation.MutId.Damage).currentLevel);
        Assert.Equal(0, SerumManager.instance.GetSerumById(Serum.SerumId.Heal).inventoryCount);

        TutorialManager.instance.ShowDefeatTutorial();
        PlayerManager.instance.totalBioBits += 1000;
        Play.Do("click btnContinue", "click btnPlay", "wait 4",
            "click btnShop", "wait 2", "click btnContinue", "click btnBuyMutation", "click btnConfirmYes",
            "click btnBeasts", "wait 2", "click BtnAvatarSalamancer(Clone)", "click btnUnlock", "click btnConfirmYes",
            "click btnSerumHealth", "click btnConfirmYes", "wait 1");
        Assert.Equal(1000 - 50 - 500 - 50, PlayerManager.instance.totalBioBits);
        Play.NoExceptions();
    }

    // With the session time known now, the times missing from the save take their defaults.
    public static void ReadChangedValues()
    {
        Play.Start(saveFolder: Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Assert.Equal(GameManager.instance.sessionDateTime.AddDays(-2), PlayerManager.instance.adWatchResetTime);
        Assert.Equal(400, PlayerManager.instance.totalBioBits);
        Assert.True(Beast(BeastManager.BeastType.Salamancer).isUnlocked);
        Assert.False(Beast(BeastManager.BeastType.BionicBunny).isUnlocked);
        Assert.Equal(2, MutationManager.instance.GetMutationById(Mutation.MutId.Damage).currentLevel);
        Assert.Equal(1, SerumManager.instance.GetSerumById(Serum.SerumId.Heal).inventoryCount);
        Play.NoExceptions();
    }

    // An older save lacks keys, or whole values, or holds null: each missing part keeps its default.
    [Fact] public void PartialSaveKeepsDefaults() { Isolated.Run(GetType(), nameof(LoadPartialSave)); }

    public static void LoadPartialSave()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "SaveData.json"),
            "{ \"BioBits\": 300, \"beastUnlocks\": { \"2\": true }, \"mutationLevels\": { \"1\": 3 }, \"serumInventory\": null }");
        Play.Start(saveFolder: folder);
        Assert.Equal(300, PlayerManager.instance.totalBioBits);
        Assert.True(Beast(BeastManager.BeastType.BioHazard).isUnlocked);
        Assert.True(Beast(BeastManager.BeastType.Salamancer).isUnlocked);
        Assert.False(Beast(BeastManager.BeastType.CarnaxJr).isUnlocked);
        Assert.Equal(3, MutationManager.instance.GetMutationById(Mutation.MutId.Damage).currentLevel);
        Assert.Equal(1, MutationManager.instance.GetMutationById(Mutation.MutId.Cooldown).currentLevel);
        Assert.Equal(0, MutationManager.instance.GetMutationById(Mutation.MutId.HitStun).currentLevel);
        Assert.Equal(0, SerumManager.instance.GetSerumById(Serum.SerumId.Heal).inventoryCount);
        Assert.True(AudioManager.instance.isMusicEnabled);
        Play.NoExceptions();
    }

    // Spawn hands out a recycled copy again (once, however often it was recycled), a recycled copy
    // no longer goes with its old parent, and an object that no pool made is destroyed.
    [Fact] public void PoolReusesRecycledCopies() { Isolated.Run(GetType(), nameof(ReuseRecycledCopies)); }

    public static void ReuseRecycledCopies()
    {
        GameObject prefab = new GameObject("Prefab");
        GameObject parent = new GameObject("Loader");
        GameObject copy = ObjectPool.Spawn(prefab);
        copy.transform.SetParent(parent.transform);
        ObjectPool.Recycle(copy);
        ObjectPool.Recycle(copy);
        Assert.False(copy.activeSelf);
        UnityEngine.Object.Destroy(parent);
        Engine.Step();

        Assert.Same(copy, ObjectPool.Spawn(prefab));
        Assert.True(copy.activeSelf);
        Assert.NotSame(copy, ObjectPool.Spawn(prefab));

        GameObject stranger = new GameObject("Stranger");
        ObjectPool.Recycle(stranger);
        Engine.Step();
        Assert.True(stranger == null);
    }

    static BeastData Beast(BeastManager.BeastType beastType)
    {
        return BeastDataManager.instance.GetBeastDataByType(beastType);
    }
}
