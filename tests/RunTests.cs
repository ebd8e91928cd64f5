using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// A run after the start: wave over, mutations, serums, pause, game over, difficulty unlock, challenges and the
// leaderboard report. The engine's part (animation events, trigger contacts) is played by the helpers at the end.
public class RunTests
{
    [Fact] public void WaveOverLeadsToNextAreaAndFinalWaveWins() { Isolated.Run(GetType(), nameof(WaveOver)); }
    [Fact] public void PickedMutationJoinsBeastAndBar() { Isolated.Run(GetType(), nameof(Mutations)); }
    [Fact] public void SerumsUsedOnWaveOver() { Isolated.Run(GetType(), nameof(Serums)); }
    [Fact] public void SettingsAndFocusLossPauseTheBattle() { Isolated.Run(GetType(), nameof(Pause)); }
    [Fact] public void DeathShowsGameOverAndPaysBioBits() { Isolated.Run(GetType(), nameof(GameOverAfterDeath)); }
    [Fact] public void NormalWinUnlocksHard() { Isolated.Run(GetType(), nameof(DifficultyUnlock)); }
    [Fact] public void ChallengesProgressInRun() { Isolated.Run(GetType(), nameof(Challenges)); }
    [Fact] public void GameOverReportsScoreAndRank() { Isolated.Run(GetType(), nameof(Leaderboard)); }
    [Fact] public void SurvivalPastMutationsContinues() { Isolated.Run(GetType(), nameof(SurvivalPastMutations)); }

    // The last kill opens the wave-over screen; the next wave is in the next area, on its map, with three choices;
    // the final wave's last kill wins.
    public static void WaveOver()
    {
        FirstRun();
        Assert.NotNull(Engine.FindActive("MapBeastBin(Clone)"));
        PlayWave();
        Assert.True(WaveOverUIManager.instance.gameObject.activeSelf);
        ToChoices();
        Assert.Equal(2, WaveManager.instance.currentWave);
        Assert.Equal(Area.AreaId.Dorms1Easy, WaveManager.instance.currentArea.areaId);
        Assert.NotNull(Engine.FindActive("MapDorms(Clone)"));
        Assert.Null(Engine.FindActive("MapBeastBin(Clone)"));
        Assert.Equal(3, Options().Distinct().Count(m => m != null));
        Mutate(1);
        Assert.Equal(2, WaveManager.instance.currentWave);

        PlayToEnd();
        Assert.True(WaveManager.instance.isFinalWave);
        Assert.True(GameOverUIManager.instance.imageVictory.activeSelf);
        Assert.False(GameOverUIManager.instance.imageGameOver.activeSelf);
        Play.NoExceptions();
    }

    // Previewing a choice shows it; Mutate gives it to the beast (knockback up) and to the mutation bar; the Reroll
    // serum brings three new choices.
    public static void Mutations()
    {
        FirstRun();
        PlayWave();
        ToChoices();
        Mutation heavyHitter = Options()[2];
        Play.Do("click btnMutateOption3");
        Assert.Contains(heavyHitter.name + "\n" + heavyHitter.GetDescription(false) + "\nMUTATE\n", Play.Screen);
        Mutate(3);
        Beast beast = GameManager.instance.activeBeastClass;
        Assert.Contains(heavyHitter, beast.activeMutations);
        Assert.Equal(2f * (1f + heavyHitter.GetBehaviorValue(Mutation.BehaviorType.KnockbackPercent)), beast.knockback);
        Assert.Equal(1, MutationBarUIManager.instance.transform.childCount);

        PlayWave();
        ToChoices();
        List<Mutation> before = Options();
        // A serum bought in beast select before the run.
        SerumManager.instance.GetSerumById(Serum.SerumId.Reroll).Purchase();
        Play.Do("click btnSerumReroll", "wait 0.5");
        Assert.Empty(Options().Intersect(before));
        Assert.Equal(3, Options().Distinct().Count(m => m != null && !m.isActive));
        Play.NoExceptions();
    }

    // On the wave-over screen: Heal gives back a lost heart, Strength bought on the spot (none left) adds its damage
    // to the next wave, and a serum used this wave can't be used again.
    public static void Serums()
    {
        FirstRun();
        HitBeast();
        Beast beast = GameManager.instance.activeBeastClass;
        Assert.Equal(beast.maxHealth - 1, beast.health);
        PlayWave();
        ToChoices();
        SerumManager.instance.GetSerumById(Serum.SerumId.Heal).Purchase();
        PlayerManager.instance.totalBioBits += 100;
        Play.Do("click btnSerumHealth");
        Assert.Equal(beast.maxHealth, beast.health);

        Serum strength = SerumManager.instance.GetSerumById(Serum.SerumId.Strength);
        Assert.Equal(0, strength.inventoryCount);
        Play.Do("click btnSerumStrength");
        Assert.Contains("Buy 1 Strength Serum", Play.Screen);
        Play.Do("click btnConfirmYes");
        Assert.Equal(100 - strength.price, PlayerManager.instance.totalBioBits);
        Assert.Equal(0, strength.inventoryCount);
        Play.Do("click btnSerumStrength", "wait 0.2");
        Assert.Contains("Serum already used this wave.", Play.Screen);
        Assert.False(ConfirmUIManager.instance.gameObject.activeSelf);

        Mutate(1);
        Assert.Equal(beast.startingDamage + SerumStrength.Damage, beast.damage);
        PlayWave();
        Assert.Equal(beast.startingDamage, beast.damage);
        Play.NoExceptions();
    }

    // Settings in battle pauses; closing counts down 3-2-1 in real time and resumes; focus loss pauses; Give Up
    // ends the run.
    public static void Pause()
    {
        FirstRun();
        Play.Do("click btnSettings");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Containment", Play.Screen);
        float gameTime = Time.time;
        Play.Do("wait 1", "click btnContinueEscape");
        foreach (string tick in new[] { "3", "2", "1" })
        {
            Play.Do("wait 0.2");
            Assert.Contains(tick, Play.Screen.Split('\n'));
            Play.Do("wait 0.24");
        }
        Assert.Equal(gameTime, Time.time);
        Assert.Equal(0f, Time.timeScale);
        Play.Do("wait 0.5");
        Assert.Equal(1f, Time.timeScale);

        Engine.SetApplicationFocus(false);
        Play.Do("wait 0.1");
        Assert.True(SettingsUIManager.instance.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click btnGiveUp");
        Assert.True(Engine.RunUntil(() => GameOverUIManager.instance.gameObject.activeSelf, 5f), "no game over");
        Assert.True(GameOverUIManager.instance.imageGameOver.activeSelf);
        Play.NoExceptions();
    }

    // The beast dies: the game-over screen shows the run; BioBits = scrap x 0.01, doubled with the multiplier, are
    // added and saved; Continue goes back to the hub with the battle gone.
    public static void GameOverAfterDeath()
    {
        FirstRun();
        // Bought in the currency shop before.
        PlayerManager.instance.has2xBioBitsMultiplier = true;
        for (int kills = 0; kills < 10; kills++) Kill();
        Beast beast = GameManager.instance.activeBeastClass;
        while (beast.isAlive) HitBeast();
        Assert.True(Engine.RunUntil(() => GameOverUIManager.instance.gameObject.activeSelf, 5f), "no game over");
        Play.Do("wait 1");
        int scrap = beast.scrap;
        int bioBits = 2 * Mathf.FloorToInt(scrap * 0.01f);
        string screen = Play.Screen;
        Assert.Contains("Bio Hazard\nNormal\n1\n" + beast.bestComboThisRun + "\n" + beast.enemiesKilledThisRun + "\n", screen);
        Assert.Contains("NEW SCRAP RECORD!", screen);
        Assert.Contains(EpicUtils.addCommas(scrap), screen);
        Assert.Contains("<sprite=IconBioBitDoubler>" + bioBits, screen);
        Assert.Equal(bioBits, PlayerManager.instance.totalBioBits);
        BeastData data = BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard);
        Assert.Equal(1, PlayerManager.instance.completedRuns);
        Assert.Equal(0, data.wins);
        Assert.Equal(1, data.bestWave);
        Assert.Equal(beast.enemiesKilledThisRun, data.enemiesKilled);
        Assert.True(data.bestCombo >= 1);
        Assert.Equal(bioBits, (int)Saved()["BioBits"]);

        Play.Do("click btnContinue");
        Assert.True(Engine.RunUntil(() => Engine.FindActive("btnBeasts") != null && !LoadingDoorsUIManager.instance.interfaceDisabled, 10f), "no hub");
        Assert.True(GameManager.instance.activeBeastObject == null);
        Assert.False(GameOverUIManager.instance.gameObject.activeSelf);
        Assert.False(BattleControlsUIManager.instance.gameObject.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Constants.ObjectTag.Enemy.ToString()));
        Play.NoExceptions();
    }

    // A Normal win records the difficulty; back through the shop to beast select, the unlock notice shows and Hard
    // starts a Hard game, where an enemy's upgrade scales its health.
    public static void DifficultyUnlock()
    {
        FirstRun();
        PlayToEnd();
        Play.Do("wait 1");
        Beast beast = GameManager.instance.activeBeastClass;
        int bioBits = Mathf.FloorToInt(beast.scrap * 0.01f);
        Assert.Contains("<sprite=IconBioBit>" + EpicUtils.addCommas(bioBits) + "\n", Play.Screen);
        Assert.Equal(bioBits, PlayerManager.instance.totalBioBits);
        BeastData data = BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard);
        Assert.Equal(1, data.wins);
        Assert.Equal(Constants.Difficulty.Normal, data.difficultyComplete);

        Dialogs(() => !NotificationUIManager.instance.gameObject.activeSelf);
        Play.Do("click btnShop");
        Dialogs(() => Engine.FindActive("Layout_DifficultyUnlocked") != null);
        Assert.Contains("Hard Unlocked!", Play.Screen);
        Dialogs(() => !NotificationUIManager.instance.gameObject.activeSelf);
        Play.Do("click btnPlay");
        Assert.True(PlayGameUIManager.instance.btnHard.interactable);
        Play.Do("click btnHard");
        TapToStart();
        Assert.Equal(Constants.Difficulty.Hard, GameManager.instance.currentDifficulty);

        // An upgrade multiplies the enemy's max health (Hard's multiplier included) once, and fills it.
        Assert.True(Engine.RunUntil(() => Target() != null, 10f), "no enemy");
        Enemy enemy = Target().GetComponent<Enemy>();
        float maxHealth = enemy.maxHealth;
        enemy.AddUpgrade(EnemyUpgrade.Health);
        Assert.Equal(maxHealth * EnemyUpgrade.Health.healthMultiple, enemy.maxHealth, 3);
        Assert.Equal(enemy.maxHealth, enemy.health, 3);
        Play.NoExceptions();
    }

    // From the second run on, game events move the current challenges; a full one shows its toast; the game over
    // completes it (a star, the next challenge) and the progress is saved.
    public static void Challenges()
    {
        FirstRun();
        GiveUp();
        NextRun();
        List<Challenge> active = ChallengeManager.instance.GetActiveChallenges();
        Assert.Equal(new[] { 0, 1, 2 }, active.Select(c => c.id));
        Assert.Equal(1, active[2].progress);    // escape attempts: wave 1 started
        int destroyed = active[0].progress;     // the scientists of the tutorial wave
        for (int kills = 0; kills < 3; kills++) Kill();
        Assert.Equal(destroyed + 3, active[0].progress);
        for (int power = 1; power < active[1].requiredCount; power++) Play.Do("Space", "wait 21");
        Assert.False(ChallengeToastUIManager.instance.gameObject.activeSelf);
        Play.Do("Space", "wait 0.1");
        Assert.Equal(active[1].requiredCount, active[1].progress);
        Assert.True(ChallengeToastUIManager.instance.gameObject.activeSelf);
        Assert.Equal("challengeIconTechnical", ChallengeToastUIManager.instance.imageChallengeIcon.sprite.name);

        GiveUp();
        Assert.True(ChallengesUIManager.instance.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => ChallengesUIManager.instance.btnClose.interactable, 10f), "challenges stay busy");
        Assert.Equal(1, ChallengeManager.instance.challengeStars);
        Assert.Equal(3, active[1].id);          // the next challenge in line
        Play.Do("click btnClose");
        Assert.False(ChallengesUIManager.instance.gameObject.activeSelf);
        System.Text.Json.Nodes.JsonNode saved = Saved();
        Assert.Equal("[0,3,2]", saved["currentChallenges"].ToJsonString());
        Assert.Equal(1, (int)saved["challengeStars"]);
        Play.NoExceptions();
    }

    // Signed in (Leaders on the first game over), the next game over reports the score and shows the player's rank;
    // Shop goes back to the hub's shop.
    public static void Leaderboard()
    {
        FirstRun();
        GiveUp();
        Assert.Equal("-", GameOverUIManager.instance.textLeaderRank.text);
        Play.Do("click btnLeaders");
        Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
        NextRun();
        Beast beast = GameManager.instance.activeBeastClass;
        GiveUp();
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("#1"), 5f), "no rank");
        UnityEngine.SocialPlatforms.IScore[] scores = null;
        Social.LoadScores(SocialManager.instance.GetLeaderboardForBeast_Android(BeastManager.BeastType.BioHazard), s => scores = s);
        Assert.Equal(beast.scrap, scores.Single().value);
        Dialogs(() => !NotificationUIManager.instance.gameObject.activeSelf);
        Play.Do("click btnShop");
        Assert.True(Engine.RunUntil(() => MainShopUIManager.instance.gameObject.activeInHierarchy && !LoadingDoorsUIManager.instance.interfaceDisabled, 10f), "no shop");
        Play.NoExceptions();
    }

    // Survival from wave 12 on has no more mutations: the wave-over screen offers Continue, which starts the next
    // wave once (of its two slide-outs, the first to close the window stops the other).
    public static void SurvivalPastMutations()
    {
        FirstRun();
        BeastDataManager.instance.GetBeastDataByType(BeastManager.BeastType.BioHazard).difficultyComplete = Constants.Difficulty.Hard;
        PlayerManager.instance.totalBioBits += 250;
        GiveUp();
        NextRun("btnSurvival", "btnConfirmYes");
        Assert.True(GameManager.instance.isSurvivalMode);
        while (WaveManager.instance.currentWave < WaveManager.Survival_End_Mutations_Wave - 1)
        {
            PlayWave();
            ToChoices();
            Mutate(1);
        }
        PlayWave();
        TapToStart();
        Assert.True(Engine.RunUntil(() => !Dialog() && Play.Screen.Contains("Mutations Maxed") && WaveOverUIManager.instance.btnMutate.interactable, 30f), "no continue");
        int starts = 0;
        WaveManager.onWaveStart += wave => starts++;
        Play.Click("btnMutate");
        Play.Do("wait 10");
        Assert.Equal(1, starts);
        Assert.Equal(WaveManager.Survival_End_Mutations_Wave, WaveManager.instance.currentWave);
        Play.NoExceptions();
    }

    // ---- shared steps ----

    // A first start: Play on the title goes straight into a Normal game; tap to start, then the tutorial wave.
    static void FirstRun()
    {
        Play.Start();
        Play.Do("click btnPlay");
        TapToStart();
        PlayWave();
        Assert.Equal(1, WaveManager.instance.currentWave);
    }

    // Settings, then Give Up: the run ends in a game over; its dialogs are tapped away.
    static void GiveUp()
    {
        Play.Do("click btnSettings", "click btnGiveUp");
        Assert.True(Engine.RunUntil(() => GameOverUIManager.instance.gameObject.activeSelf, 10f), "no game over");
        Play.Do("wait 2");
        Dialogs(() => !NotificationUIManager.instance.gameObject.activeSelf);
    }

    // From the game over, Continue to the hub, through its dialogs to beast select, Play, Normal (or the difficulty
    // given), and the tutorial wave.
    static void NextRun(params string[] difficulty)
    {
        Play.Do("click btnContinue");
        Func<bool> settled = () => !NotificationUIManager.instance.gameObject.activeSelf && !LoadingDoorsUIManager.instance.interfaceDisabled;
        Dialogs(settled);
        // The shop's lesson leaves the player in the shop: Beasts.
        if (!Clickable("BtnAvatarHazard(Clone)")) Play.Do("click btnBeasts");
        Dialogs(() => settled() && Clickable("BtnAvatarHazard(Clone)"));
        Play.Do("click btnPlay", "wait 0.5");
        Play.Click(difficulty.Length > 0 ? difficulty : new[] { "btnNormal" });
        TapToStart();
        PlayWave();
        Assert.Equal(1, WaveManager.instance.currentWave);
    }

    static void TapToStart()
    {
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("TAP TO START"), 30f), "no tap to start");
        Play.Do("click btnTapToContinue", "wait 2");
    }

    // From the wave-over screen to the next wave's three mutation choices: tap to start, and the dialogs.
    static void ToChoices()
    {
        TapToStart();
        Assert.True(Engine.RunUntil(() => !Dialog() && Play.Screen.Contains("Tap icons to preview")
            && WaveOverUIManager.instance.btnMutateOption1.interactable, 30f), "no choices");
    }

    static List<Mutation> Options()
    {
        WaveOverUIManager w = WaveOverUIManager.instance;
        return new List<Mutation> { w.btnMutateOption1.GetMutationParam(), w.btnMutateOption2.GetMutationParam(), w.btnMutateOption3.GetMutationParam() };
    }

    static void Mutate(int option)
    {
        Play.Do("click btnMutateOption" + option, "click btnMutate");
        Assert.True(Engine.RunUntil(() => !WaveOverUIManager.instance.gameObject.activeSelf, 10f), "wave over stays");
    }

    // Every wave to the game over, taking the first mutation each time.
    static void PlayToEnd()
    {
        while (!GameOverUIManager.instance.gameObject.activeSelf)
        {
            PlayWave();
            if (WaveOverUIManager.instance.gameObject.activeSelf)
            {
                ToChoices();
                Mutate(1);
            }
        }
    }

    // Follows the dialogs until the condition holds: presses the button a dialog points at (and Yes on its confirm),
    // else taps the dialog.
    static void Dialogs(Func<bool> until)
    {
        for (int i = 0; i < 300 && !until(); i++)
        {
            Transform focus = NotificationUIManager.instance.loaderFocusObject.transform;
            if (ConfirmUIManager.instance.gameObject.activeSelf) Play.Do("click btnConfirmYes");
            else if (focus.childCount > 0 && Clickable(focus.GetChild(0).name)) Play.Do("click " + focus.GetChild(0).name);
            else if (NotificationUIManager.instance.gameObject.activeSelf) Play.Do("click btnDisabler");
            Play.Do("wait 0.2");
        }
        Assert.True(until(), "dialogs never led on:\n" + Play.Screen);
    }

    static bool Clickable(string name)
    {
        return Play.Screen.Split("clickable: ")[1].Split(", ").Contains(name);
    }

    static System.Text.Json.Nodes.JsonNode Saved()
    {
        return System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Play.SaveFolder, "SaveData.json")));
    }

    // A dialog that points at no button closes on a tap: taps it.
    static bool Dialog()
    {
        if (!NotificationUIManager.instance.gameObject.activeSelf) return false;
        Play.Do("click btnDisabler");
        return true;
    }

    // Plays the current wave to its end: hits each live enemy with the beast's weapon until it dies.
    static void PlayWave()
    {
        int wave = WaveManager.instance.currentWave;
        for (int i = 0; i < 20000 && WaveManager.instance.currentWave == wave && GameManager.instance.isActiveBeastAlive
            && !WaveOverUIManager.instance.gameObject.activeSelf && !GameOverUIManager.instance.gameObject.activeSelf; i++)
        {
            // A tutorial dialog points at the button to press, or waits for a tap.
            Transform focus = NotificationUIManager.instance.loaderFocusObject.transform;
            string button = focus.childCount > 0 ? focus.GetChild(0).name : "btnUpperLeft";
            if (NotificationUIManager.instance.gameObject.activeSelf && focus.childCount == 0)
            {
                Play.Do("click btnDisabler", "wait 0.1");
                continue;
            }
            GameObject target = Target();
            if (target == null || button == "btnBeastPower") Play.Do("click " + button);
            else Hit(target, button);
            Play.Do("wait 0.1");
        }
        Play.Do("wait 1");
    }

    static void Kill()
    {
        Assert.True(Engine.RunUntil(() => Target() != null, 10f), "no enemy");
        GameObject enemy = Target();
        while (enemy.GetComponent<Enemy>().health > 0) Hit(enemy, "btnUpperLeft");
    }

    // A live enemy, else the final boss's claw (the boss takes damage only through it).
    static GameObject Target()
    {
        bool boss = false;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(Constants.ObjectTag.Enemy.ToString()))
        {
            Enemy enemy = go.GetComponent<Enemy>();
            if (enemy == null || enemy.health <= 0 || !go.GetComponent<Collider2D>().enabled) continue;
            if (enemy is EnemyFinalBoss) boss = true;
            else return go;
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(Constants.ObjectTag.EnemyWeapon.ToString()))
        {
            if (boss && go.GetComponent<EnemyWeapon>() is EnemyWeaponBossClaw) return go;
        }
        return null;
    }

    // The attack button, then the engine's part: the attack animation's event makes the weapon, the weapon touches
    // the target, and its animation ends.
    static void Hit(GameObject target, string button)
    {
        Play.Do("click " + button);
        BeastWeapon weapon = Made(Constants.ObjectTag.BeastWeapon, () => GameManager.instance.activeBeastClass.FrameEventCreateWeapon())
            .GetComponent<BeastWeapon>();
        Play.Touch(weapon, target);
        if (weapon.gameObject.activeSelf) weapon.FrameEventEndOfTimeline();
    }

    // An enemy's attack animation makes its weapon, which touches the beast.
    static void HitBeast()
    {
        Assert.True(Engine.RunUntil(() => Target() != null, 10f), "no enemy");
        GameObject enemy = Target();
        GameObject weapon = Made(Constants.ObjectTag.EnemyWeapon, () => enemy.GetComponent<Enemy>().FrameEventCreateWeapon());
        Play.Touch(weapon.GetComponent<EnemyWeapon>(), GameManager.instance.activeBeastObject);
        Play.Do("wait 1");
    }

    // The object of that tag that the action made active.
    static GameObject Made(Constants.ObjectTag tag, Action make)
    {
        GameObject[] before = GameObject.FindGameObjectsWithTag(tag.ToString());
        make();
        return GameObject.FindGameObjectsWithTag(tag.ToString()).First(go => !before.Contains(go));
    }
}
