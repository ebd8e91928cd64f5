using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The first-run game from the title, through the tutorial wave into wave 1, where guards attack.
// The test does the engine's part only: the attack animations' events and the trigger contacts.
public class BeastTests
{
    [Fact] public void EnemyHitsTakeHealthToDeath() { Isolated.Run(GetType(), nameof(HurtToDeath)); }
    [Fact] public void GiveUpFromSettingsEndsTheGame() { Isolated.Run(GetType(), nameof(GiveUp)); }

    // Each guard's weapon touching the beast takes one health (past the hit invincibility); the
    // last one raises Beast.onDeath once, and the game over follows.
    public static void HurtToDeath()
    {
        Beast beast = StartWaveOne();
        int deaths = 0;
        Beast.onDeath += () => deaths++;
        Assert.Equal(beast.maxHealth, beast.health);
        while (beast.health > 0)
        {
            int before = beast.health;
            Assert.True(Engine.RunUntil(() => Attacker() != null, 20f), "no guard attacked");
            Enemy guard = Attacker();
            guard.FrameEventCreateWeapon();
            EnemyWeapon weapon = GameObject.FindGameObjectsWithTag("EnemyWeapon").Single().GetComponent<EnemyWeapon>();
            Play.Touch(weapon, beast.gameObject);
            Assert.Equal(Mathf.Max(0, before - guard.attackDamage), beast.health);
            Assert.True(beast.health < before, "the hit took no health");
            Assert.Equal(beast.health == 0 ? 1 : 0, deaths);
            Play.Do("wait 1");
        }
        Assert.True(Engine.RunUntil(() => GameOverUIManager.instance.gameObject.activeSelf, 10f), "no game over");
        Assert.Equal(1, deaths);
        Play.NoExceptions();
    }

    public static void GiveUp()
    {
        StartWaveOne();
        Play.Do("click btnSettings", "wait 1", "click btnGiveUp");
        Assert.True(Engine.RunUntil(() => GameOverUIManager.instance.gameObject.activeSelf, 10f), "no game over");
        Assert.False(SettingsUIManager.instance.gameObject.activeSelf);
        Assert.Contains("recaptured", Play.Screen);
        Play.NoExceptions();
    }

    // Breaks the four cell pieces with attacks in their directions, then the power's shockwave
    // takes the rest; wave 1 starts with the settings button shown.
    static Beast StartWaveOne()
    {
        Play.Start();
        Play.Do("Space");
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("TAP TO START"), 20f), "no tap to start");
        Play.Do("click btnTapToContinue", "wait 2");
        SkipChat();
        Beast beast = GameManager.instance.activeBeastClass;
        string[] keys = { "F", "J", "V", "N" };
        EnemyManager.EnemyType[] pieces = { EnemyManager.EnemyType.TutorialUL, EnemyManager.EnemyType.TutorialUR,
            EnemyManager.EnemyType.TutorialLL, EnemyManager.EnemyType.TutorialLR };
        for (int i = 0; i < keys.Length; i++)
        {
            Play.Do(keys[i], "wait 0.1");
            beast.FrameEventCreateWeapon();
            BeastWeapon weapon = GameObject.FindGameObjectsWithTag("BeastWeapon").First().GetComponent<BeastWeapon>();
            Play.Touch(weapon, Enemies().First(e => e.enemyType == pieces[i]).gameObject);
            weapon.FrameEventEndOfTimeline();
            Play.Do("wait 1");
        }
        Assert.True(Engine.RunUntil(() => Play.Screen.Contains("Beast Power"), 10f), "no power lesson");
        Play.Do("Space", "wait 0.1");
        Gizmo shockwave = Engine.FindActive("GizmoShockwave(Clone)").GetComponent<Gizmo>();
        foreach (Enemy enemy in Enemies()) Play.Touch(shockwave, enemy.gameObject);
        Assert.True(Engine.RunUntil(() => Engine.FindActive("btnSettings") != null, 20f), "wave 1 never started");
        Assert.Equal(1, WaveManager.instance.currentWave);
        return beast;
    }

    // Taps through Plink's lines until the one that waits for the player to act.
    static void SkipChat()
    {
        string before = null;
        for (int i = 0; i < 40 && Play.Screen != before; i++)
        {
            before = Play.Screen;
            Play.Do("click btnContinue", "wait 1");
        }
    }

    static Enemy Attacker()
    {
        return Enemies().FirstOrDefault(e => e.logicState == Enemy.LogicState.Attacking && e.health > 0);
    }

    static Enemy[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<Enemy>()).ToArray();
    }
}
