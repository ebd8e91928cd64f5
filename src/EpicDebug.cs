using System.Collections.Generic;
using UnityEngine;

/* Value for use in debugging the tutorials.
 * Set Disable_Tutorial_Notifications once you're confident tutorials are ok and we have received 
 * art for some TUTORIAL images
 * 
 * Skip_Breakout_Tutorial is a convenience setting set to skip a long tutorial segment in which the 
 * player kills a bunch of baby stage enemies on Normal. It should be set to false for production 
 * builds
 */
public static class EpicDebug {

    /// <summary>
    /// Reference and nullable switches count as off when null. The unit-count overrides count as
    /// off at 0 or below.
    /// </summary>
    public static bool Disable_Tutorial_Notifications = false;

    public static bool Skip_Breakout_Tutorial = false;

    public static bool Unlock_All_Difficulties = false;

    public static EnemyUpgrade Force_EnemyUpgrade = null;

    public static EnemyManager.EnemyType? Test_Enemy = null;

    public static bool Skip_Boss_Intro = false;

    public static List<EnemyFinalBoss.Behavior> Boss_Behaviors = null;

    public static Mutation.MutId? Force_Mutation = null;

    public static List<Mutation.MutId> Starting_Mutations = null;

    public static bool Skip_Pause_On_Focus_Loss = false;


    public static int Wave_One_Unit_Count_Override = 0;
    
    public static int All_Waves_Unit_Count_Override = 0;


    /// <summary>
    /// Logs one warning for each switch that is not in its off state, so active debug settings show
    /// in the console. A new switch is reported only once a check is added here.
    /// </summary>
    public static void PrintActiveDebugSettings()
    {
        if(Disable_Tutorial_Notifications)
        {
            Debug.LogWarning("Debug Setting Active: Disable tutorial");
        }

        if(Skip_Breakout_Tutorial)
        {
            Debug.LogWarning("Debug Setting Active: Skip tutorial level");
        }

        if(Force_EnemyUpgrade != null)
        {
            Debug.LogWarning("Debug Setting Active: Forced EnemyUpgrade");
        }

        if(Test_Enemy != null)
        {
            Debug.LogWarning("Debug Setting Active: Test Enemy");
        }

        if(Wave_One_Unit_Count_Override > 0)
        {
            Debug.LogWarning("Debug Setting Active: Wave 1 duration");
        }

        if(All_Waves_Unit_Count_Override > 0)
        {
            Debug.LogWarning("Debug Setting Active: All waves duration");
        }

        if(Force_Mutation != null)
        {
            Debug.LogWarning("Debug Setting Active: Force Mutation");
        }

        if(Skip_Boss_Intro)
        {
            Debug.LogWarning("Debug Setting Active: Skip Boss Intro");
        }


        if(Unlock_All_Difficulties)
        {
            Debug.LogWarning("Debug Setting Active: Unlock all difficulties");
        }

        if(Skip_Pause_On_Focus_Loss)
        {
            Debug.LogWarning("Debug Setting Active: Skip pause on focus loss");
        }


        // An empty list still counts as active here, because only null is treated as off.
        if(Boss_Behaviors != null)
        {
            Debug.LogWarning("Debug Setting Active: Boss Behaviors");
        }

        if(Starting_Mutations != null)
        {
            Debug.LogWarning("Debug Setting Active: Starting Mutations");
        }
    }
    
}
