using System.Linq;
using System.Collections.Generic;
using Xunit;

public class EpicRandomTests
{
    // GetRandomEnum with exclusions is how the game picks challenge categories and enemy kinds:
    // an excluded value must never come back, and every other value must be reachable.
    [Fact]
    public void GetRandomEnumNeverReturnsAnExcludedValue()
    {
        var excluded = new List<Constants.Difficulty> { Constants.Difficulty.None, Constants.Difficulty.Survival };
        var seen = new HashSet<Constants.Difficulty>();
        for (int i = 0; i < 500; i++)
            seen.Add(EpicRandom.GetRandomEnum<Constants.Difficulty>(excluded));
        Assert.Equal(new[] { Constants.Difficulty.Normal, Constants.Difficulty.Hard, Constants.Difficulty.Insane },
            new List<Constants.Difficulty>(seen).ToArray().OrderBy(d => d));
    }
}
