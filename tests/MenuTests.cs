using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using StandIn;
using Xunit;

// The menus: title to play, the game hub and its tabs, beast select and unlock, difficulty select, the hub's
// settings, sound and music, and the save of every value.
public class MenuTests
{
    [Fact]
    public void TitleToPlay()
    {
        Isolated.Run(GetType(), nameof(FirstPlayScenario));
        Isolated.Run(GetType(), nameof(LaterPlayScenario));
    }

    [Fact] public void GameHub() { Isolated.Run(GetType(), nameof(GameHubScenario)); }
    [Fact] public void BeastSelect() { Isolated.Run(GetType(), nameof(BeastSelectScenario)); }
    [Fact] public void BeastUnlock() { Isolated.Run(GetType(), nameof(BeastUnlockScenario)); }

    [Fact]
    public void DifficultySelect()
    {
        Isolated.Run(GetType(), nameof(NormalScenario));
        Isolated.Run(GetType(), nameof(LocksAndSurvivalScenario));
    }

    [Fact] public void HubSettings() { Isolated.Run(GetType(), nameof(HubSettingsScenario)); }

    [Fact]
    public void SoundAndMusic()
    {
        Isolated.Run(GetType(), nameof(ToggleSoundAndMusicScenario));
        Isolated.Run(GetType(), nameof(SoundAndMusicAfterRestartScenario));
    }

    [Fact]
    public void SaveAndLoad()
    {
        Isolated.Run(GetType(), nameof(ChangeEverythingScenario));
        Isolated.Run(GetType(), nameof(ReadEverythingScenario));
    }

    // ---- job 2: title to play ----

    // A new save skips beast select: the tutorial game, Normal with BioHazard. Its game-over lesson (shown at
    // the end of that game) is recorded in the save.
    public static void FirstPlayScenario()
    {
        Play.Start();
        Play.Do("click btnPlay", "wait 6");
        Assert.Equal(BeastManager.BeastType.BioHazard, GameManager.instance.activeBeastClass.beastType);
        Assert.Equal(Constants.Difficulty.Normal, GameManager.instance.currentDifficulty);
        Assert.Null(Engine.FindActive("btnBeasts"));
        Assert.Contains("TAP TO START", Play.Screen);

        TutorialManager.instance.ShowDefeatTutorial();
        Play.NoExceptions();
    }

    // A save that has seen the end of the tutorial opens the hub on beast select.
    public static void LaterPlayScenario()
    {
        Play.Start(saveFolder: Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Assert.True(TutorialManager.instance.HasSeenEndOfGame());
        Play.Do("click btnPlay", "wait 4");
        Assert.Null(GameManager.instance.activeBeastClass);
        Assert.Same(GameHubUIManager.instance.btnBeasts, EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.GameHubTabs));
        Assert.True(BeastSelectUIManager.instance.beastSelect_HIGH.activeInHierarchy);
        Assert.Contains("Bio Hazard", Play.Screen);
        Play.NoExceptions();
    }

    // ---- job 3: game hub ----

    // The three tabs each open their screen and close the others; the currency shop opens over them and
    // closes; Escape asks to quit, and Yes quits.
    public static void GameHubScenario()
    {
        StartInHub("");
        Play.Click("btnShop");
        Assert.True(Open(MainShopUIManager.instance) && !BeastSelectOpen && !Open(SettingsUIManager.instance));
        Assert.Contains("Sharp Claws", Play.Screen);
        Play.Click("btnSettings");
        Assert.True(Open(SettingsUIManager.instance) && !Open(MainShopUIManager.instance) && !BeastSelectOpen);
        Play.Click("btnBeasts");
        Assert.True(BeastSelectOpen && !Open(SettingsUIManager.instance) && !Open(MainShopUIManager.instance));
        Assert.DoesNotContain("Sharp Claws", Play.Screen);

        Play.Click("btnBuyCurrency");
        Assert.True(Open(CurrencyShopUIManager.instance));
        Assert.Contains("btnPack2X", Play.Screen);
        Play.Click("btnClose");
        Assert.False(Open(CurrencyShopUIManager.instance));

        Play.Do("Escape", "wait 0.5");
        Assert.Contains("Exit BioBeasts?", Play.Screen);
        Play.Click("btnConfirmYes");
        Assert.True(Engine.QuitRequested);
        Play.NoExceptions();
    }

    // ---- job 4: beast select ----

    // Each avatar shows its beast: name, power, high score or price, lock state and preview; serum counts.
    public static void BeastSelectScenario()
    {
        StartInHub(", \"beastHighScores\": { \"1\": 12345 }, \"serumInventory\": { \"1\": 2, \"2\": 0, \"3\": 5 }");
        BeastSelectUIManager select = BeastSelectUIManager.instance;
        Play.Click("BtnAvatarHazard(Clone)");
        string screen = Play.Screen;
        Assert.Contains("Bio Hazard", screen);
        Assert.Contains("Power: Shockwave", screen);
        Assert.Contains("12,345", screen);
        Assert.True(select.panelBeastDetails.activeInHierarchy);
        Assert.False(select.panelLocked.activeInHierarchy);
        Assert.Equal(new[] { "2", "0", "5" }, new[] { select.textSerumHealth.text, select.textSerumStrength.text, select.textSerumReroll.text });
        Assert.StartsWith("BeastPreviewBioHazard", Preview());

        Play.Click("BtnAvatarSalamancer(Clone)");
        screen = Play.Screen;
        Assert.Contains("Salamancer", screen);
        Assert.Equal("500", select.textUnlockPrice.text);
        Assert.Contains("btnUnlock", screen);
        Assert.DoesNotContain("12,345", screen);
        Assert.False(select.panelBeastDetails.activeInHierarchy);
        Assert.True(select.panelLocked.activeInHierarchy);
        Assert.StartsWith("BeastPreviewSalamancer", Preview());
        Play.NoExceptions();
    }

    // ---- job 5: beast unlock ----

    // With too few BioBits the refusal shows, then the currency shop, and nothing is spent; with enough, Yes
    // spends the price and unlocks the beast, and the unlock is saved.
    public static void BeastUnlockScenario()
    {
        StartInHub(", \"BioBits\": 400");
        BeastData salamancer = BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.Salamancer);
        Play.Click("BtnAvatarSalamancer(Clone)", "btnUnlock");
        Assert.Contains("Unlock Salamancer", Play.Screen);
        Play.Click("btnConfirmYes");
        Assert.Contains("Not Enough BioBits!", Play.Screen);
        Play.Click("btnConfirmYes");
        Assert.True(Open(CurrencyShopUIManager.instance));
        Assert.Equal(400, PlayerManager.instance.totalBioBits);
        Assert.False(salamancer.isUnlocked);
        Play.Click("btnClose");

        PlayerManager.instance.totalBioBits += 200;
        Play.Click("btnUnlock", "btnConfirmYes");
        Assert.Equal(100, PlayerManager.instance.totalBioBits);
        Assert.True(salamancer.isUnlocked);
        Assert.True(BeastSelectUIManager.instance.panelBeastDetails.activeInHierarchy);
        Assert.True((bool)Saved("beastUnlocks")["2"]);
        Assert.Equal(100, (int)Saved("BioBits"));
        Play.NoExceptions();
    }

    // ---- job 6: difficulty select ----

    // Normal starts a new game with the selected beast.
    public static void NormalScenario()
    {
        StartInHub(", \"beastUnlocks\": { \"2\": true }");
        Play.Click("BtnAvatarSalamancer(Clone)", "btnPlay");
        Assert.True(Open(PlayGameUIManager.instance));
        Assert.Equal("Salamancer", PlayGameUIManager.instance.textTitle.text);
        Play.Click("btnNormal");
        Play.Do("wait 4");
        Assert.Equal(BeastManager.BeastType.Salamancer, GameManager.instance.activeBeastClass.beastType);
        Assert.Equal(Constants.Difficulty.Normal, GameManager.instance.currentDifficulty);
        Assert.False(BeastSelectOpen);
        Play.NoExceptions();
    }

    // Hard opens once Normal is won, Insane and Survival once Hard is won. Survival asks for 250 BioBits:
    // with too few nothing is paid and no game starts; with enough, Yes pays and starts it.
    public static void LocksAndSurvivalScenario()
    {
        StartInHub(", \"BioBits\": 200");
        PlayGameUIManager play = PlayGameUIManager.instance;
        BeastData hazard = BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard);
        Play.Click("btnPlay");
        Assert.Equal(new[] { true, false, false, false }, Interactable(play));
        Play.Click("btnClose");

        hazard.difficultyComplete = Constants.Difficulty.Normal;  // a Normal win
        Play.Click("btnPlay");
        Assert.Equal(new[] { true, true, false, false }, Interactable(play));
        Play.Click("btnClose");

        hazard.difficultyComplete = Constants.Difficulty.Hard;  // a Hard win
        Play.Click("btnPlay");
        Assert.Equal(new[] { true, true, true, true }, Interactable(play));
        Play.Click("btnSurvival");
        Assert.Contains("Play Survival Mode?", Play.Screen);
        Play.Click("btnConfirmYes");
        Assert.Contains("Not Enough BioBits!", Play.Screen);
        Play.Click("btnConfirmNo", "btnClose");
        Assert.Equal(200, PlayerManager.instance.totalBioBits);
        Assert.Null(GameManager.instance.activeBeastClass);

        PlayerManager.instance.totalBioBits += 100;
        Play.Click("btnPlay", "btnSurvival", "btnConfirmYes");
        Play.Do("wait 4");
        Assert.Equal(50, PlayerManager.instance.totalBioBits);
        Assert.True(GameManager.instance.isSurvivalMode);
        Assert.Equal(BeastManager.BeastType.BioHazard, GameManager.instance.activeBeastClass.beastType);
        Play.NoExceptions();
    }

    // ---- job 15: settings, hub part ----

    // Settings opens (hub part only) and closes; the links pass their addresses to the browser; System Info
    // shows its notification; Exit asks to quit, and Yes quits.
    public static void HubSettingsScenario()
    {
        StartInHub("");
        Play.Click("btnSettings");
        Assert.Contains("Version 1.2.27", Play.Screen);
        Assert.True(SettingsUIManager.instance.panelBeastHubOnly.activeInHierarchy);
        Assert.Null(Engine.FindActive("btnGiveUp"));
        Play.Click("btnBeasts");
        Assert.False(Open(SettingsUIManager.instance));

        Play.Click("btnSettings", "btnHelpFAQ", "btnContactSupport", "btnOtherGames", "btnRate", "btnNews");
        Assert.Equal(5, Engine.OpenedUrls.Count);
        Assert.Equal("http://biobeasts.example/help/", Engine.OpenedUrls[0]);
        Assert.StartsWith("mailto:support@biobeasts.example?subject=BioBeasts%20Support&body=", Engine.OpenedUrls[1]);
        Assert.Contains("Game%20Version%3a%201.2.27", Engine.OpenedUrls[1], StringComparison.OrdinalIgnoreCase);
        Assert.Equal("http://www.gamestudio.example", Engine.OpenedUrls[2]);
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Engine.OpenedUrls[3]);
        Assert.Equal("http://biobeasts.example/tag/patch-notes/", Engine.OpenedUrls[4]);

        Play.Click("btnSystemInfo");
        Assert.True(NotificationUIManager.instance.layoutList[(int)NotificationUIManager.LayoutStyle.Style_SystemInfo].activeInHierarchy);
        Assert.Contains("Game Version: 1.2.27", Play.Screen);
        Play.Click("btnDisabler");
        Assert.False(Open(NotificationUIManager.instance));

        Play.Click("btnExitBioBeasts");
        Assert.Contains("Exit BioBeasts?", Play.Screen);
        Play.Click("btnConfirmYes");
        Assert.True(Engine.QuitRequested);
        Play.NoExceptions();
    }

    // ---- job 16: sound and music ----

    public static void ToggleSoundAndMusicScenario()
    {
        StartInHub("");
        Assert.True(AudioManager.instance.isSoundEnabled && AudioManager.instance.isMusicEnabled);
        Play.Click("btnSettings", "toggleSound");
        Assert.False(AudioManager.instance.isSoundEnabled);
        Play.Click("toggleMusic");
        Assert.False(AudioManager.instance.isMusicEnabled);
        Play.Click("toggleSound");
        Assert.True(AudioManager.instance.isSoundEnabled);
        Play.Click("toggleSound");
        Play.NoExceptions();
    }

    // Both stay off after a restart, and the toggles show it.
    public static void SoundAndMusicAfterRestartScenario()
    {
        Restart();
        Assert.False(AudioManager.instance.isSoundEnabled);
        Assert.False(AudioManager.instance.isMusicEnabled);
        Play.Click("btnSettings");
        Assert.True(SettingsUIManager.instance.toggleSound.isOn && SettingsUIManager.instance.toggleMusic.isOn);
        Play.NoExceptions();
    }

    // ---- job 23: save and load ----

    // Changes every saved value, through the game's own paths where they are short (the daily reward, an
    // approved 2x purchase, an ad, a beast unlock, a mutation level, a serum, the toggles, the lessons shown),
    // else through the managers' public members; then records them all beside the save.
    public static void ChangeEverythingScenario()
    {
        StartInHub(", \"BioBits\": 2000", dailyReward: DateTime.Now.AddDays(-2).ToString("O"));
        Assert.Contains("Plink found", Play.Screen);
        Play.Click("btnClose");

        UnityEngine.Purchasing.StandInStore.ApproveNextPurchase();
        Play.Click("btnBuyCurrency", "btnPack2X", "btnWatchAd", "btnClose");
        Play.Click("BtnAvatarSalamancer(Clone)", "btnUnlock", "btnConfirmYes");
        Play.Click("btnSerumReroll", "btnConfirmYes");
        Play.Click("btnShop");
        Play.Click("btnBuyMutation", "btnConfirmYes");
        Play.Click("btnSettings", "toggleSound");
        Assert.True(PlayerManager.instance.has2xBioBitsMultiplier);
        Assert.Equal(1, PlayerManager.instance.dailyAdCount);

        PlayerManager.instance.completedRuns += 2;
        BeastData hazard = BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard);
        hazard.highScore = 4321;
        hazard.wins = 3;
        hazard.enemiesKilled = 210;
        hazard.bestCombo = 17;
        hazard.bestWave = 9;
        hazard.difficultyComplete = Constants.Difficulty.Hard;
        TutorialManager.instance.ShowDefeatTutorial();
        ChallengeManager challenges = ChallengeManager.instance;
        challenges.UpdateChallengeProgress(challenges.GetActiveChallenges()[0], 7);
        challenges.CompleteChallenge(challenges.GetActiveChallenges()[1]);
        challenges.IncreaseStars(2);
        SaveManager.instance.SaveChallengeData();

        string values = Values();
        Assert.Contains("\"runs\":3", values);
        File.WriteAllText(Path.Combine(Play.SaveFolder, "expected.json"), values);
        Play.NoExceptions();
    }

    public static void ReadEverythingScenario()
    {
        Play.Start(saveFolder: Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Assert.Equal(File.ReadAllText(Path.Combine(Play.SaveFolder, "expected.json")), Values());
        Play.NoExceptions();
    }

    // Every value that SaveBlob carries, as the managers hold it.
    static string Values()
    {
        PlayerManager player = PlayerManager.instance;
        ChallengeManager challenges = ChallengeManager.instance;
        var values = new Dictionary<string, object>
        {
            { "bioBits", player.totalBioBits }, { "multiplier", player.has2xBioBitsMultiplier },
            { "runs", player.completedRuns }, { "ads", player.dailyAdCount },
            { "adReset", player.adWatchResetTime.ToUniversalTime().ToString("O") },
            { "dailyReward", player.dailyRewardTime.ToUniversalTime().ToString("O") },
            { "sound", AudioManager.instance.isSoundEnabled }, { "music", AudioManager.instance.isMusicEnabled },
            { "beasts", BeastDataManager.instance.allBeastData.Values.Select(b => new object[] { b.beastType.ToString(),
                b.isUnlocked, b.highScore, b.wins, b.enemiesKilled, b.bestCombo, b.bestWave, b.difficultyComplete.ToString() }) },
            { "mutations", MutationManager.instance.GetMutationLevelDict() },
            { "serums", SerumManager.instance.GetAllSerums().Values.Select(s => s.inventoryCount) },
            { "tutorials", new SortedDictionary<int, bool>(TutorialManager.instance.GetTutorialStatus()) },
            { "challenges", challenges.GetActiveChallenges().Select(c => new[] { c.id, c.progress, (int)c.difficultyRequired }) },
            { "challengeState", new[] { challenges.newestChallengeId, challenges.challengeStars, challenges.challengeRank } },
        };
        return JsonSerializer.Serialize(values);
    }

    // ---- shared steps ----

    // Writes a save that has played its first game (lessons seen, a run completed, today's daily reward taken
    // unless told otherwise), starts the game on it and presses Play: the hub opens on beast select.
    static void StartInHub(string entries, string dailyReward = null)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "SaveData.json"), "{ \"completedRuns\": 1, " +
            "\"tutorialStatus\": { \"0\": true, \"1\": true, \"4\": true, \"5\": true, \"6\": true, \"7\": true }, " +
            "\"dailyReward\": \"" + (dailyReward ?? DateTime.Now.ToString("O")) + "\"" + entries + " }");
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Restart();
    }

    // Starts the game on the save of the last start, and presses Play.
    static void Restart()
    {
        Play.Start(saveFolder: Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        Play.Click("btnPlay");
        Assert.True(Engine.RunUntil(() => BeastSelectOpen && !LoadingDoorsUIManager.instance.interfaceDisabled, 10f), "hub never opened\n" + Play.Screen);
    }

    static bool Open(UnityEngine.Component manager) { return manager.gameObject.activeInHierarchy; }

    static bool BeastSelectOpen { get { return BeastSelectUIManager.instance.beastSelect_HIGH.activeInHierarchy; } }

    // The name of the one preview shown on the beast select's platform.
    static string Preview()
    {
        UnityEngine.Transform loader = BeastSelectUIManager.instance.loaderBeastPreview.transform;
        List<string> shown = new List<string>();
        for (int i = 0; i < loader.childCount; i++)
            if (loader.GetChild(i).gameObject.activeSelf) shown.Add(loader.GetChild(i).name);
        return Assert.Single(shown);
    }

    static bool[] Interactable(PlayGameUIManager play)
    {
        return new[] { play.btnNormal.interactable, play.btnHard.interactable, play.btnInsane.interactable, play.btnSurvival.interactable };
    }

    static JsonNode Saved(string tag)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(Play.SaveFolder, "SaveData.json")))[tag];
    }
}
