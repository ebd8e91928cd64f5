using System;
using System.IO;
using System.Text.Json.Nodes;
using StandIn;
using Xunit;

// The hub's shops and rewards: mutation shop, serums, currency shop, ads, daily reward, challenges, tutorial
// dialogs and leaderboards. Each starts on a save that has played its first game (the tutorial battle and its
// game-over lesson seen, one run completed, today's daily reward taken), so Play opens the hub.
public class ShopTests
{
    [Fact] public void MutationShop() { Isolated.Run(GetType(), nameof(MutationShopScenario)); }
    [Fact] public void SerumPurchase() { Isolated.Run(GetType(), nameof(SerumPurchaseScenario)); }
    [Fact] public void CurrencyShop() { Isolated.Run(GetType(), nameof(CurrencyShopScenario)); }
    [Fact] public void RewardedAds() { Isolated.Run(GetType(), nameof(RewardedAdsScenario)); }
    [Fact] public void RewardedAdsWithoutSessionTime() { Isolated.Run(GetType(), nameof(RewardedAdsWithoutSessionTimeScenario)); }
    [Fact] public void Challenges() { Isolated.Run(GetType(), nameof(ChallengesScenario)); }
    [Fact] public void Leaderboards() { Isolated.Run(GetType(), nameof(LeaderboardsScenario)); }

    [Fact]
    public void DailyReward()
    {
        Isolated.Run(GetType(), nameof(DailyRewardScenario));
        Isolated.Run(GetType(), nameof(DailyRewardSameDayScenario));
    }

    [Fact]
    public void TutorialDialogs()
    {
        Isolated.Run(GetType(), nameof(TutorialDialogsScenario));
        Isolated.Run(GetType(), nameof(TutorialDialogsAfterRestartScenario));
    }

    const string FirstGameSeen = "\"0\":true,\"1\":true,\"4\":true,\"5\":true";
    const string ShopLessonsSeen = ",\"6\":true,\"7\":true";

    // Writes the save, starts the game on it and presses Play: the hub opens on beast select.
    static void StartInHub(string entries, string tutorials = FirstGameSeen + ShopLessonsSeen, string dailyReward = null, bool timeService = true)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "SaveData.json"), "{ \"completedRuns\": 1, \"tutorialStatus\": {" + tutorials + "}, " +
            "\"dailyReward\": \"" + (dailyReward ?? DateTime.Now.ToString("O")) + "\"" + entries + " }");
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Restart(timeService);
    }

    // Starts the game again on the save of the last start, and presses Play.
    static void Restart(bool timeService = true)
    {
        Play.Start(timeService, Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Play.Do("Space");
        Assert.True(Engine.RunUntil(() => Engine.FindActive("btnPlay") != null && Engine.FindActive("btnBeasts") != null, 10f), "hub never opened\n" + Play.Screen + string.Join("\n", Engine.Exceptions));
        Play.Do("wait 1");
    }

    static JsonNode Saved(string tag)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(Play.SaveFolder, "SaveData.json")))[tag];
    }

    static int BioBits { get { return PlayerManager.instance.totalBioBits; } }

    // Tiers list their mutations; a bought level costs its price and is saved; Advanced (tier 2) stays locked
    // until five mutations are unlocked; with too few BioBits the confirm turns into "Not Enough BioBits!".
    public static void MutationShopScenario()
    {
        StartInHub(", \"BioBits\": 1300");
        Play.Do("click btnShop", "wait 1");
        Assert.Contains("Sharp Claws", Play.Screen);

        Play.Do("click btnTier2", "wait 0.5");
        Assert.True(MainShopUIManager.instance.panelLocked.activeSelf);
        Assert.Contains("Unlock 5 more Mutations to access Advanced Mutations!", Play.Screen);

        Play.Do("click btnTier1", "wait 0.5");
        Assert.False(MainShopUIManager.instance.panelLocked.activeSelf);
        var rows = new System.Collections.Generic.List<ListItemMutation>();
        for (int i = 0; rows.Count < 6; i++)
        {
            UnityEngine.GameObject row = Engine.FindActive("ListItemMutation" + i);
            if (row != null) rows.Add(row.GetComponent<ListItemMutation>());
        }
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(0, rows[i].mutation.currentLevel);
            Assert.Equal(250, rows[i].mutation.priceForNextLevel);
            // The tier opens its first row; a tap on another row opens that one, with its buy button.
            if (i > 0) Play.Do("click " + rows[i].name + "/btnListItem", "wait 0.2");
            Assert.True(rows[i].open);
            Play.Do("click btnBuyMutation", "wait 0.2");
            Assert.Contains("Unlock " + rows[i].mutation.name, Play.Screen);
            Play.Do("click btnConfirmYes", "wait 0.2");
            Assert.Equal(1, rows[i].mutation.currentLevel);
            Assert.Equal(1, (int)Saved("mutationLevels")[((int)rows[i].mutation.mutId).ToString()]);
        }
        Assert.Equal(50, BioBits);
        Assert.Equal(50, (int)Saved("BioBits"));

        Play.Do("click btnTier2", "wait 0.5");
        Assert.False(MainShopUIManager.instance.panelLocked.activeSelf);

        Play.Do("click btnTier1", "wait 0.5", "click " + rows[5].name + "/btnListItem", "wait 0.2", "click btnBuyMutation", "wait 0.2", "click btnConfirmYes", "wait 0.2");
        Assert.Contains("Not Enough BioBits!", Play.Screen);
        Assert.Equal(0, rows[5].mutation.currentLevel);
        Assert.Equal(50, BioBits);
        Play.NoExceptions();
    }

    // Beast select's serum button: Yes adds one and spends the price; with too few BioBits nothing changes.
    public static void SerumPurchaseScenario()
    {
        StartInHub(", \"BioBits\": 70");
        Serum heal = SerumManager.instance.GetSerumById(Serum.SerumId.Heal);
        Play.Do("click btnSerumHealth", "wait 0.2");
        Assert.Contains("Buy 1 " + heal.name, Play.Screen);
        Play.Do("click btnConfirmYes", "wait 0.2");
        Assert.Equal(1, heal.inventoryCount);
        Assert.Equal(70 - heal.price, BioBits);
        Assert.Equal("1", BeastSelectUIManager.instance.textSerumHealth.text);
        Assert.Equal(1, (int)Saved("serumInventory")[((int)Serum.SerumId.Heal).ToString()]);

        Play.Do("click btnSerumHealth", "wait 0.2", "click btnConfirmYes", "wait 0.2");
        Assert.Contains("Not Enough BioBits!", Play.Screen);
        Assert.Equal(1, heal.inventoryCount);
        Assert.Equal(70 - heal.price, BioBits);
        Play.NoExceptions();
    }

    // Every pack and the multiplier answer unpaid: the failure notice, nothing granted. A purchase the test
    // approves grants BioBits or the multiplier, saved. Restore stays disabled on Android.
    public static void CurrencyShopScenario()
    {
        StartInHub("");
        Play.Do("click btnBuyCurrency", "wait 0.5");
        foreach (string pack in new[] { "btnPack3k", "btnPack8k", "btnPack25k", "btnPack75k", "btnPack200k", "btnPack2X" })
        {
            Play.Do("click " + pack, "wait 0.2");
            Assert.Contains("Purchase Failed!", Play.Screen);
            Play.Do("click btnDisabler", "wait 0.2");
        }
        Assert.Equal(0, BioBits);
        Assert.False(PlayerManager.instance.has2xBioBitsMultiplier);

        UnityEngine.Purchasing.StandInStore.ApproveNextPurchase();
        Play.Do("click btnPack3k", "wait 0.2");
        Assert.Contains("3,000 BioBits Added!", Play.Screen);
        Assert.Equal(3000, BioBits);
        Play.Do("click btnDisabler", "wait 0.2");

        UnityEngine.Purchasing.StandInStore.ApproveNextPurchase();
        Play.Do("click btnPack2X", "wait 0.2");
        Assert.Contains("2x BioBits Enabled!", Play.Screen);
        Assert.True(PlayerManager.instance.has2xBioBitsMultiplier);
        Assert.False(CurrencyShopUIManager.instance.btnPack2X.interactable);
        Assert.Equal(3000, (int)Saved("BioBits"));
        Assert.True((bool)Saved("biobitsMultiplier"));

        Play.Do("click btnDisabler", "wait 0.2", "click btnRestore", "wait 0.2");
        Assert.False(CurrencyShopUIManager.instance.btnRestore.interactable);
        Assert.Contains("Android purchases are automatically restored at game start.", Play.Screen);
        Play.NoExceptions();
    }

    // With the session time: three finished ads give 50 BioBits each, the fourth that day is refused.
    public static void RewardedAdsScenario()
    {
        StartInHub("");
        Play.Do("click btnBuyCurrency", "wait 0.5");
        for (int i = 1; i <= 3; i++)
        {
            Play.Do("click btnWatchAd", "wait 0.2");
            Assert.Contains("50 BioBits Added!", Play.Screen);
            Assert.Equal(50 * i, BioBits);
            Play.Do("click btnDisabler", "wait 0.2");
        }
        Play.Do("click btnWatchAd", "wait 0.2");
        Assert.Contains("No More Ads!", Play.Screen);
        Assert.Equal(150, BioBits);
        Assert.Equal(3, (int)Saved("adsWatched"));
        Play.NoExceptions();
    }

    public static void RewardedAdsWithoutSessionTimeScenario()
    {
        StartInHub("", timeService: false);
        Play.Do("click btnBuyCurrency", "wait 0.5", "click btnWatchAd", "wait 0.2");
        Assert.Contains("Ad Load Failed!", Play.Screen);
        Assert.Equal(0, BioBits);
        Assert.Equal(0, PlayerManager.instance.dailyAdCount);
        Play.NoExceptions();
    }

    // A day after the last reward, beast select shows the reward and adds 75 to 100 BioBits.
    public static void DailyRewardScenario()
    {
        StartInHub("", dailyReward: DateTime.Now.AddDays(-1).AddMinutes(-1).ToString("O"));
        Assert.InRange(BioBits, 75, 100);
        Assert.Contains("Plink found " + BioBits + " BioBits!", Play.Screen);
        Assert.Equal(BioBits, (int)Saved("BioBits"));
        Play.NoExceptions();
    }

    // A second start the same day: no reward.
    public static void DailyRewardSameDayScenario()
    {
        Restart();
        int bioBits = BioBits;
        Play.Do("click btnShop", "wait 0.5", "click btnBeasts", "wait 0.5");
        Assert.DoesNotContain("Plink found", Play.Screen);
        Assert.Equal(bioBits, BioBits);
        Assert.InRange(BioBits, 75, 100);
        Play.NoExceptions();
    }

    // Beast select's Challenges: the three challenges, progress and rank; the full one completes (its star
    // fills the rank: rank 2 and +250 BioBits) and the next story challenge takes its place; Replace costs 100.
    public static void ChallengesScenario()
    {
        StartInHub(", \"BioBits\": 100, \"challengeStars\": 2, \"challengesProgress\": [300, 0, 0]");
        Play.Do("click btnChallenges", "wait 0.2");
        string screen = Play.Screen;
        Assert.Contains("Rank 1", screen);
        Assert.Contains("Destroy 300 bots", screen);
        Assert.Contains("300 / 300", screen);
        Assert.Contains("Use your Beast Power 5 times", screen);
        Assert.Contains("Make 3 escape attempts", screen);

        // Escape waits for the completion, as the close button does.
        Play.Do("Escape", "wait 0.2");
        Assert.True(ChallengesUIManager.instance.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => Engine.FindActive("btnReplace") != null, 15f), "completion never ended");
        Assert.Contains("Rank 2", Play.Screen);
        Assert.Contains("Gather 4,000 Scrap", Play.Screen);
        Assert.Equal(350, BioBits);
        Assert.Equal(0, ChallengeManager.instance.challengeStars);

        Play.Do("click btnReplace", "wait 0.2");
        Assert.Contains("Replace challenge?", Play.Screen);
        Play.Do("click btnConfirmYes", "wait 2");
        Assert.Equal(250, BioBits);
        Assert.DoesNotContain("Gather 4,000 Scrap", Play.Screen);
        Assert.Equal(4, ChallengeManager.instance.GetActiveChallenges()[0].id);

        Assert.Equal("[4,1,2]", Saved("currentChallenges").ToJsonString());
        Assert.Equal(2, (int)Saved("challengeRank"));
        Assert.Equal(0, (int)Saved("challengeStars"));
        Assert.Equal(250, (int)Saved("BioBits"));
        Play.NoExceptions();
    }

    // Hub lessons after the first game: beast select points at the shop, the shop's lesson types out each
    // part and goes on to the next when closed.
    public static void TutorialDialogsScenario()
    {
        StartInHub("", tutorials: FirstGameSeen);
        Assert.Contains("Hey, I have something to show you!", Play.Screen);
        Play.Do("click btnShop", "wait 0.1");

        TMPro.TextMeshProUGUI text = NotificationUIManager.instance.layoutList[0].GetComponent<Layout_PlinkChat>().textDetails;
        Assert.Equal("Welcome to my <color=orange>Mutations</color> shop!", text.text);
        Assert.InRange(text.maxVisibleCharacters, 1, text.text.Length - 1);
        Play.Do("click btnContinue", "wait 0.1");
        Assert.Contains("Welcome to my", Play.Screen);
        Play.Do("wait 2");
        Assert.Equal(text.text.Length, text.maxVisibleCharacters);

        Play.Do("click btnContinue", "wait 4");
        Assert.Contains("I can use <color=orange>BioBits</color> to improve", Play.Screen);
        Play.Do("click btnContinue", "wait 4");
        Assert.Contains("Here's <color=orange>50 BioBits</color>", Play.Screen);
        Assert.Equal(50, BioBits);
        Play.Do("click btnContinue", "wait 4");
        Assert.Contains("Try upgrading this Mutation!", Play.Screen);
        Play.Do("click btnBuyMutation", "wait 0.2");
        Assert.False(NotificationUIManager.instance.gameObject.activeSelf);
        Assert.True(TutorialManager.instance.WasTutorialShown(TutorialManager.Tutorial.MutationUpgrade));
        Play.NoExceptions();
    }

    // After a restart neither lesson comes back.
    public static void TutorialDialogsAfterRestartScenario()
    {
        Restart();
        Assert.DoesNotContain("Hey, I have something to show you!", Play.Screen);
        Play.Do("click btnShop", "wait 2");
        Assert.DoesNotContain("Welcome to my", Play.Screen);
        Play.NoExceptions();
    }

    // btnLeaders signs in when signed out, and shows the boards when signed in.
    public static void LeaderboardsScenario()
    {
        StartInHub("");
        Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
        Play.Do("click btnLeaders", "wait 0.2");
        Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Null(GooglePlayGames.PlayGamesPlatform.lastShownLeaderboardId);
        Play.Do("click btnLeaders", "wait 0.2");
        Assert.Equal("", GooglePlayGames.PlayGamesPlatform.lastShownLeaderboardId);
        Play.NoExceptions();
    }
}
