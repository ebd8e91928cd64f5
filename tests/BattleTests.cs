using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

// The battle: the new-game load (job 7), the tutorial wave (job 8) and a battle wave (job 9). There are no clips
// and no physics, so where the engine would call the game (an animation event, a trigger contact) the test calls
// that method in its place; everything after is the game's own.
public class BattleTests
{
    [Fact]
    public void NewGameLoad()
    {
        Isolated.Run(GetType(), nameof(NewGameYetiScenario));
        Isolated.Run(GetType(), nameof(NewGameMantisScenario));
    }

    [Fact] public void TutorialWave() { Isolated.Run(GetType(), nameof(TutorialWaveScenario)); }
    [Fact] public void BattleWave() { Isolated.Run(GetType(), nameof(BattleWaveScenario)); }
    [Fact] public void EnemyStatusEffects() { Isolated.Run(GetType(), nameof(EnemyStatusEffectsScenario)); }

    // ---- job 7: new-game load ----

    // Baby Yeti (class BeastYeti) on Normal: the beast with its weapon, gizmo, particle and status-effect
    // pools, the areas, the first area's enemy pools, the map and the battle UI; the tap starts the wave.
    public static void NewGameYetiScenario()
    {
        NewGame("BtnAvatarYeti(Clone)", BeastManager.BeastType.BabyYeti);
        Beast beast = GameManager.instance.activeBeastClass;
        Assert.IsType<BeastYeti>(beast);
        Assert.Equal(4, beast.health);
        Assert.Subset(Pools(), new HashSet<string> { "BeastWeapon" + beast.weaponType, "GizmoYetiIce", "GizmoFrozenIce",
            "ParticleIceExplosion", "StatusEffectFreeze" });
        TapToStart();
        Play.NoExceptions();
    }

    // Toxic Mantis (class BeastMantis): its power's gizmo pools.
    public static void NewGameMantisScenario()
    {
        NewGame("BtnAvatarMantis(Clone)", BeastManager.BeastType.ToxicMantis);
        Beast beast = GameManager.instance.activeBeastClass;
        Assert.IsType<BeastMantis>(beast);
        Assert.Equal(3, beast.health);
        Assert.Subset(Pools(), new HashSet<string> { "BeastWeapon" + beast.weaponType, "GizmoToxicMantisBlast", "GizmoToxicMantisSpawn" });
        TapToStart();
        Play.NoExceptions();
    }

    // From a save past the tutorial with the beast unlocked: beast select, the beast, Play, Normal, then the
    // load up to "TAP TO START". Checks what every beast's load builds.
    static void NewGame(string avatar, BeastManager.BeastType beastType)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "SaveData.json"), "{ \"completedRuns\": 1, \"beastUnlocks\": { \"" + (int)beastType + "\": true }, " +
            "\"tutorialStatus\": { \"0\": true, \"1\": true, \"4\": true, \"5\": true, \"6\": true, \"7\": true }, \"dailyReward\": \"" + DateTime.Now.ToString("O") + "\" }");
        Play.Start(saveFolder: folder);
        Play.Do("click btnPlay");
        Assert.True(Engine.RunUntil(() => Engine.FindActive(avatar) != null && !LoadingDoorsUIManager.instance.interfaceDisabled, 10f), "no beast select\n" + Play.Screen);
        Play.Click(avatar, "btnPlay", "btnNormal");
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("TAP TO START"), 10f), "no tap to start\n" + Play.Screen);

        Beast beast = GameManager.instance.activeBeastClass;
        Assert.Equal(beastType, beast.beastType);
        Assert.Same(MapManager.instance.GetLoaderByMapLayer(MapManager.MapLoader.Unit).transform, beast.transform.parent);
        Assert.Equal(Constants.Difficulty.Normal, GameManager.instance.currentDifficulty);
        Assert.NotNull(AreaManager.instance.GetAreaById(Area.AreaId.Dorms1Easy));
        Assert.Equal(Area.AreaId.Tutorial, WaveManager.instance.currentArea.areaId);
        Assert.Equal(Area.AreaId.BeastBinEasy, WaveManager.instance.nextArea.areaId);
        Assert.Contains("EnemyGuard", Pools());
        Assert.Equal("MapBeastBin(Clone)", MapManager.instance.mapLoader.transform.GetChild(0).name);
        Assert.True(BattleControlsUIManager.instance.gameObject.activeSelf && HealthBarUIManager.instance.gameObject.activeSelf
            && ScrapUIManager.instance.gameObject.activeSelf);
    }

    // The tap starts the tutorial wave: only the upper-left attack works, at the cell's first piece.
    static void TapToStart()
    {
        Play.Do("click btnTapToContinue", "wait 2");
        BattleControlsUIManager controls = BattleControlsUIManager.instance;
        Assert.True(controls.btnUpperLeft.interactable && !controls.btnUpperRight.interactable && !controls.btnBeastPower.interactable);
        Assert.Equal(new[] { EnemyManager.EnemyType.TutorialUL }, Enemies().Select(e => e.enemyType).Where(t => t != EnemyManager.EnemyType.Scientist));
        Assert.False(LoadingDoorsUIManager.instance.interfaceDisabled);
    }

    // ---- job 8: the tutorial wave ----

    // The first run: the cell's four pieces and four scientists; each piece's death reveals the next and
    // opens the next attack; at four deaths the power tutorial, and the power breaks the rest; then wave 1.
    public static void TutorialWaveScenario()
    {
        Play.Start();
        Play.Do("click btnPlay");
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("TAP TO START"), 10f), "no tap to start\n" + Play.Screen);
        Assert.Equal(4, Enemies().Count(e => e.enemyType == EnemyManager.EnemyType.Scientist));
        Play.Do("click btnTapToContinue");
        // Plink's chat: each line is tapped on once it has typed out, up to the one that points at the attack.
        for (int i = 0; i < 4; i++)
        {
            Assert.True(Engine.RunUntil(() => Play.Screen.Contains("Tap To Continue"), 5f), Play.Screen);
            Play.Do("click btnContinue");
        }
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("Attack to weaken it!"), 5f), Play.Screen);

        ClearTutorial(true);
        Play.NoExceptions();
    }

    // Plays the tutorial wave to its end, checking each step; the first run's lessons show.
    static void ClearTutorial(bool firstRun)
    {
        Beast beast = GameManager.instance.activeBeastClass;
        var pieces = new[] { ("F", EnemyManager.EnemyType.TutorialUL), ("J", EnemyManager.EnemyType.TutorialUR),
            ("V", EnemyManager.EnemyType.TutorialLL), ("N", EnemyManager.EnemyType.TutorialLR) };
        int dead = 0;
        foreach (var (key, type) in pieces)
        {
            Assert.Equal(new[] { type }, Enemies().Select(e => e.enemyType).Where(t => t != EnemyManager.EnemyType.Scientist));
            Attack(key, Enemies().First(e => e.enemyType == type));
            Assert.Equal(++dead, WaveManager.instance.currentDeadEnemies);
            Assert.DoesNotContain("Attack to weaken it", Play.Screen);
        }
        if (firstRun) Assert.Contains("Use your <color=orange>Beast Power</color>", Play.Screen);
        Assert.Contains(EnemyManager.EnemyType.TutorialDestroyed, Enemies().Select(e => e.enemyType));
        Assert.True(Engine.RunUntil(() => BattleControlsUIManager.instance.btnBeastPower.interactable, 2f));
        Play.Do("Space", "wait 1.5");
        Assert.Contains("Power", Triggers(beast.mainAnimator));
        Gizmo shockwave = Active<Gizmo>().Single();
        foreach (Enemy enemy in Enemies()) Play.Touch(shockwave, enemy.gameObject);
        shockwave.FrameEventEndOfTimeline();
        Play.Do("wait 0.1");
        Assert.Equal(1, WaveManager.instance.currentWave);
        Assert.Equal(Area.AreaId.BeastBinEasy, WaveManager.instance.currentArea.areaId);
        Assert.Equal(100, beast.scrap);
        Assert.True(BattleControlsUIManager.instance.btnLowerLeft.interactable);
    }

    // ---- job 9: a battle wave ----

    // Wave 1 on Normal (Bio Hazard): the area's enemies spawn; each is attacked from its lane; a kill gives
    // scrap and combo, and five quick kills a rampage; an enemy weapon takes a heart; a miss breaks the combo;
    // no crit at crit chance 0, some at 20; the power only after its cooldown; the last death ends the wave,
    // with the map back at its height after the shakes.
    public static void BattleWaveScenario()
    {
        NewGame("BtnAvatarHazard(Clone)", BeastManager.BeastType.BioHazard);
        TapToStart();
        ClearTutorial(false);
        Beast beast = GameManager.instance.activeBeastClass;
        WaveManager waves = WaveManager.instance;
        var hits = new List<(int damage, bool crit)>();
        bool crit = false;
        Enemy.onCrit += e => crit = true;  // raised just before the hit's damage
        Enemy.onTakeDamage += d => { hits.Add((d.damage, crit)); crit = false; };
        int rampageScrap = 0;
        Beast.onRampageEnd += (kills, scrap) => rampageScrap = scrap;

        // The power is still cooling down from the tutorial.
        beast.mainAnimator.ResetTrigger("Power");
        Play.Do("Space", "wait 0.1");
        Assert.DoesNotContain("Power", Triggers(beast.mainAnimator));

        // Five at once, killed in a run: scrap 10 plus the combo each, then 250 a kill for the rampage.
        Assert.True(Engine.RunUntil(() => Enemies().Length >= 5, 20f), "too few spawned");
        Assert.All(Enemies(), e => Assert.Contains(e.enemyType, waves.currentArea.enemyTypes));
        foreach (Enemy enemy in Enemies().Take(5)) Attack(KeyFor(enemy), enemy);
        Assert.Equal(5, beast.comboCount);
        Assert.Equal(100 + 10 + 11 + 12 + 13 + 14, beast.scrap);
        Play.Do("wait 0.5");
        Assert.Equal(1250, rampageScrap);
        Assert.Equal(100 + 60 + 1250, beast.scrap);

        // An enemy in range attacks: its attack's animation event makes the weapon, which touches the beast.
        Assert.True(Engine.RunUntil(() => Enemies().Any(e => e.logicState == Enemy.LogicState.Attacking), 20f), "no enemy attacked");
        Enemies().First(e => e.logicState == Enemy.LogicState.Attacking).FrameEventCreateWeapon();
        Play.Touch(Active<EnemyWeapon>().Single(), beast.gameObject);
        Assert.Equal(4, beast.health);
        Assert.Equal(0, beast.comboCount);

        // The rest of the wave, with the Strength serum's crit chance (20) from here on.
        Assert.All(hits, h => Assert.False(h.crit));
        int before = hits.Count;
        beast.isSerumStrengthActive = true;
        bool powerUsed = false, missed = false;
        while (waves.currentDeadEnemies < waves.enemiesToSpawnThisWave)
        {
            if (!powerUsed && BattleControlsUIManager.instance.btnBeastPower.interactable)
            {
                Play.Click("btnBeastPower");
                Assert.Contains("Power", Triggers(beast.mainAnimator));
                Active<Gizmo>().Single().FrameEventEndOfTimeline();
                powerUsed = true;
            }
            Assert.True(Engine.RunUntil(() => Enemies().Length > 0, 20f), "spawning stopped at " + waves.currentDeadEnemies);
            Enemy enemy = Enemies()[0];
            Assert.Contains(enemy.enemyType, waves.currentArea.enemyTypes);
            Attack(ButtonFor(enemy), enemy);
            if (!missed && beast.comboCount > 0)
            {
                Attack("F", null);
                Assert.Equal(0, beast.comboCount);
                missed = true;
            }
        }
        Assert.True(powerUsed && missed);
        List<(int damage, bool crit)> serumHits = hits.Skip(before).ToList();
        Assert.Contains(serumHits, h => h.crit);
        Assert.All(serumHits, h => Assert.True(h.crit ? h.damage >= 304 : h.damage <= 168, h.ToString()));

        Assert.True(Engine.RunUntil(() => WaveOverUIManager.instance.gameObject.activeSelf, 3f), "no wave over");
        Assert.Equal(1.664f, MapManager.instance.transform.localPosition.y, 3);
        Play.NoExceptions();
    }

    // Poison and burning applied again with more ticks than are left run their new length; the weakness pool
    // (Ebbing Pool's gizmo) weakens while it is open, not once it has closed after 10 s.
    public static void EnemyStatusEffectsScenario()
    {
        NewGame("BtnAvatarHazard(Clone)", BeastManager.BeastType.BioHazard);
        TapToStart();
        ClearTutorial(false);
        Assert.True(Engine.RunUntil(() => Enemies().Length > 0, 20f), "none spawned");
        Enemy enemy = Enemies()[0];
        // Ticks of 0.25 s: after 1.3 s two of the first 8 are left; the second 8 last past 2.3 s.
        enemy.ApplyPoison(1f, 2f);
        enemy.ApplyBurning(1f, 2f);
        Play.Do("wait 1.3");
        enemy.ApplyPoison(1f, 2f);
        enemy.ApplyBurning(1f, 2f);
        Play.Do("wait 1");
        Assert.True(enemy.HasStatusEffect(Enemy.StatusEffect.Poison) && enemy.HasStatusEffect(Enemy.StatusEffect.Burning));
        Play.Do("wait 1");
        Assert.False(enemy.HasStatusEffect(Enemy.StatusEffect.Poison) || enemy.HasStatusEffect(Enemy.StatusEffect.Burning));

        Gizmo pool = GameManager.instance.activeBeastClass.SpawnRandomWeaknessPools(1)[0].GetComponent<Gizmo>();
        Play.Touch(pool, enemy.gameObject);
        Assert.True(enemy.HasStatusEffect(Enemy.StatusEffect.Weak));
        Play.Do("wait 10.5");
        Assert.False(enemy.HasStatusEffect(Enemy.StatusEffect.Weak));
        Play.Touch(pool, enemy.gameObject);
        Assert.False(enemy.HasStatusEffect(Enemy.StatusEffect.Weak));
        Play.NoExceptions();
    }

    // ---- helpers ----

    // The attack key or button turns the beast and starts its attack; the attack's animation event makes the
    // weapon, which touches the target (none: a miss); the weapon's timeline ends.
    static void Attack(string command, Enemy target)
    {
        Beast beast = GameManager.instance.activeBeastClass;
        beast.mainAnimator.ResetTrigger("Attack");
        Play.Do(command, "wait 0.1");
        Assert.Equal(new Dictionary<string, float> { { "F", 225f }, { "J", 135f }, { "V", 315f }, { "N", 45f }, { "click btnUpperLeft", 225f },
            { "click btnUpperRight", 135f }, { "click btnLowerLeft", 315f }, { "click btnLowerRight", 45f } }[command], beast.transform.eulerAngles.z, 1);
        Assert.Contains("Attack", Triggers(beast.mainAnimator));
        beast.FrameEventCreateWeapon();
        BeastWeapon weapon = Active<BeastWeapon>().Single();
        if (target != null) Play.Touch(weapon, target.gameObject);
        weapon.FrameEventEndOfTimeline();
    }

    // The attack key facing the enemy's lane; the attack button facing it.
    static string KeyFor(Enemy enemy)
    {
        return new Dictionary<MapManager.Spawner, string> { { MapManager.Spawner.UpperLeft, "F" }, { MapManager.Spawner.UpperRight, "J" },
            { MapManager.Spawner.LowerLeft, "V" }, { MapManager.Spawner.LowerRight, "N" } }[enemy.spawner];
    }

    static string ButtonFor(Enemy enemy)
    {
        return "click btn" + enemy.spawner;
    }

    static Enemy[] Enemies()
    {
        return Active<Enemy>();
    }

    static T[] Active<T>()
    {
        return Engine.SceneRoots.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
    }

    static HashSet<string> Triggers(Animator animator)
    {
        return (HashSet<string>)typeof(Animator).GetField("triggers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(animator);
    }

    // The names of the prefabs that have a pool.
    static HashSet<string> Pools()
    {
        var pools = (System.Collections.IDictionary)typeof(ObjectPool).GetField("_pools", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return new HashSet<string>(pools.Keys.Cast<GameObject>().Select(p => p.name));
    }
}
