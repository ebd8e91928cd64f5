/*
 * Turns the current difficulty into tuning values for waves, bursts, scrap, upgrades, enemy attack
 * delay, knockback stun, enemy health and a spawn decrease. Every getter switches on
 * GameManager.instance.currentDifficulty and returns that level's constant, with Normal's value as
 * the default for None or any other value. Three getters, attack delay, knockback stun and enemy
 * health, add a per-wave term on Survival read from WaveManager.instance.currentWave, so both
 * singletons must exist before those are called. Nothing is cached: each call reads the live
 * difficulty and wave.
 */
using UnityEngine;

public static class DifficultyHelper {

    /// <summary>
    /// Hard and Insane raise this above Normal's 1.0; Survival equals Insane.
    /// </summary>
    private const float Wave_Length_Normal = 1.0f;
    private const float Wave_Length_Hard = 1.2f;
    private const float Wave_Length_Insane = 1.5f;
    private const float Wave_Length_Survival = 1.5f;

    private const float Burst_Size_Normal = 1.0f;
    private const float Burst_Size_Hard = 1.1f;
    private const float Burst_Size_Insane = 1.2f;
    private const float Burst_Size_Survival = 1.2f;

    /// <summary>
    /// Values below 1 appear only on Insane and Survival; Hard keeps Normal's 1.0.
    /// </summary>
    private const float Burst_Delay_Normal = 1.0f;
    private const float Burst_Delay_Hard = 1.0f;
    private const float Burst_Delay_Insane = 0.85f;
    private const float Burst_Delay_Survival = 0.85f;

    /// <summary>
    /// Unlike the other tables these scrap values are public, so code outside this class can read
    /// them without going through GetScrapMultiplier.
    /// </summary>
    public const float Scrap_Normal = 1.0f;
    public const float Scrap_Hard = 1.5f;
    public const float Scrap_Insane = 2.0f;
    public const float Scrap_Survival = 2.0f;

    /// <summary>
    /// Normal is 0.0, so the getter returns zero there, while Hard is 1.0 and Insane and Survival
    /// are 3.0.
    /// </summary>
    private const float Upgrade_Chance_Normal = 0.0f;
    private const float Upgrade_Chance_Hard = 1.0f;
    private const float Upgrade_Chance_Insane = 3.0f;
    private const float Upgrade_Chance_Survival = 3.0f;

    private const float Attack_Delay_Normal = 1.0f;
    private const float Attack_Delay_Hard = 0.95f;
    private const float Attack_Delay_Insane = 0.9f;
    private const float Attack_Delay_Survival = 0.9f;
    /// <summary>
    /// Negative per-wave step added on Survival only; the getter applies no bound to the sum.
    /// </summary>
    private const float Attack_Delay_Per_Wave_Survival = -0.003f;

    private const float Knockback_Stun_Normal = 1.0f;
    private const float Knockback_Stun_Hard = 0.95f;
    private const float Knockback_Stun_Insane = 0.9f;
    private const float Knockback_Stun_Survival = 0.9f;
    /// <summary>
    /// Same per-wave step as attack delay, so the two Survival values fall together.
    /// </summary>
    private const float Knockback_Stun_Per_Wave_Survival = -0.003f;

    private const float Enemy_Health_Normal = 1.0f;
    private const float Enemy_Health_Hard = 1.05f;
    private const float Enemy_Health_Insane = 1.15f;
    /// <summary>
    /// Survival starts below Insane's 1.15 but its per-wave step makes it match Insane at wave 5
    /// and exceed it after that.
    /// </summary>
    private const float Enemy_Health_Survival = 1.1f;
    private const float Enemy_Health_Per_Wave_Survival = 0.01f; 

    /// <summary>
    /// Whole-number amounts rather than multipliers; Survival's 10 is well above the other levels'
    /// 0 to 2.
    /// </summary>
    private const int Health_Spawn_Decrease_Normal = 0;
    private const int Health_Spawn_Decrease_Hard = 1;
    private const int Health_Spawn_Decrease_Insane = 2;
    private const int Health_Spawn_Decrease_Survival = 10;


    /// <summary>
    /// Example: Hard returns 1.2; a difficulty of None falls to default and returns 1.0.
    /// </summary>
    public static float GetWaveLengthMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Wave_Length_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Wave_Length_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Wave_Length_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Wave_Length_Survival;
            }
            default:
            {
                return Wave_Length_Normal;
            }
        }
    }

    /// <summary>
    /// Insane and Survival both return 1.2 here; None returns Normal's 1.0.
    /// </summary>
    public static float GetBurstSizeMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Burst_Size_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Burst_Size_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Burst_Size_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Burst_Size_Survival;
            }
            default:
            {
                return Burst_Size_Normal;
            }
        }
    }

    /// <summary>
    /// Burst delay only differs on Insane and Survival, both 0.85; Hard returns Normal's 1.0.
    /// </summary>
    public static float GetBurstDelayMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Burst_Delay_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Burst_Delay_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Burst_Delay_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Burst_Delay_Survival;
            }
            default:
            {
                return Burst_Delay_Normal;
            }
        }
    }

    /// <summary>
    /// Hard yields 1.5 and Insane or Survival 2.0; None yields 1.0.
    /// </summary>
    public static float GetScrapMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Scrap_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Scrap_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Scrap_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Scrap_Survival;
            }
            default:
            {
                return Scrap_Normal;
            }
        }
    }

    /// <summary>
    /// Survival returns the same 3.0 as Insane with no per-wave term.
    /// </summary>
    public static float GetUpgradeChanceMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Upgrade_Chance_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Upgrade_Chance_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Upgrade_Chance_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Upgrade_Chance_Survival;
            }
            default:
            {
                return Upgrade_Chance_Normal;
            }
        }
    }

    /// <summary>
    /// Declared internal, unlike the other getters, which are public.
    /// </summary>
    internal static float GetAttackDelayMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Attack_Delay_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Attack_Delay_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Attack_Delay_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                // Example: at wave 10 this is 0.9 + (-0.003 × 10) = 0.87, and at wave 100 it is
                // 0.6; the per-wave term keeps lowering it as waves rise.
                return Attack_Delay_Survival + Attack_Delay_Per_Wave_Survival * WaveManager.instance.currentWave;
            }
            default:
            {
                return Attack_Delay_Normal;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as GetAttackDelayMultiplier, with Survival reduced per wave by the
    /// same 0.003 step.
    /// </summary>
    public static float GetKnockbackStunMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Knockback_Stun_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Knockback_Stun_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Knockback_Stun_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                // Example: at wave 20 this is 0.9 - 0.06 = 0.84.
                return Knockback_Stun_Survival + Knockback_Stun_Per_Wave_Survival * WaveManager.instance.currentWave;
            }
            default:
            {
                return Knockback_Stun_Normal;
            }
        }
    }

    /// <summary>
    /// Only the Survival case depends on the wave.
    /// </summary>
    public static float GetEnemyHealthMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Enemy_Health_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Enemy_Health_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Enemy_Health_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                // Example: at wave 20 this is 1.1 + 0.01 × 20 = 1.3, above Insane's fixed 1.15.
                return Enemy_Health_Survival + Enemy_Health_Per_Wave_Survival * WaveManager.instance.currentWave;
            }
            default:
            {
                return Enemy_Health_Normal;
            }
        }
    }

    /// <summary>
    /// Returns an int, not a float; on Normal and for None the result is 0.
    /// </summary>
    public static int GetHealthSpawnDecrease()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
            {
                return Health_Spawn_Decrease_Normal;
            }
            case Constants.Difficulty.Hard:
            {
                return Health_Spawn_Decrease_Hard;
            }
            case Constants.Difficulty.Insane:
            {
                return Health_Spawn_Decrease_Insane;
            }
            case Constants.Difficulty.Survival:
            {
                return Health_Spawn_Decrease_Survival;
            }
            default:
            {
                return Health_Spawn_Decrease_Normal;
            }
        }
    }
}
