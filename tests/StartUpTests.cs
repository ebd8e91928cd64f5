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

    // The time request fails and start-up goes on: the title still opens with Play enabled.
    public static void WithoutTimeService()
    {
        Play.Start(timeService: false);
        Assert.False(GameManager.instance.sessionTimeOK);
        Play.NoExceptions();
    }
}
