using StandIn;
using Xunit;

public class StartUpTests
{
    [Fact] public void TitleReadyWithSessionTime() { Isolated.Run(GetType(), nameof(WithTimeService)); }
    [Fact] public void TitleReadyWithoutSessionTime() { Isolated.Run(GetType(), nameof(WithoutTimeService)); }

    public static void WithTimeService()
    {
        Play.Start();
        Assert.True(GameManager.instance.sessionTimeOK);
        Assert.Equal(39, MutationManager.instance.GetMutationLevelDict().Count);
        Assert.NotNull(SerumManager.instance.GetSerumById(Serum.SerumId.Heal));
        Assert.True(BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard).isUnlocked);
        Assert.Contains("btnPlay", Play.Screen);
        Play.NoExceptions();
    }

    // The time request fails and start-up goes on: the title still opens with Play enabled. Space while
    // the save loads starts nothing: the title waits for Play.
    public static void WithoutTimeService()
    {
        Play.Start(timeService: false, whileLoading: "Space");
        Assert.False(GameManager.instance.sessionTimeOK);
        Play.Do("wait 3");
        Assert.True(TitleUIManager.instance.gameObject.activeSelf);
        Assert.True(GameManager.instance.activeBeastObject == null);
        Play.NoExceptions();
    }
}
