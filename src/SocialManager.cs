/*
 * Starts the Play Games sign-in and maps each BeastManager.BeastType to a fixed leaderboard id
 * string, with one table per platform. Awake publishes the instance and activates Play Games, so
 * callers that reach this class through instance need Awake to have run first. The sign-in result
 * only goes to the log, and no field here keeps it. The two lookup methods use only the constants,
 * so they do not depend on sign-in.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Singleton that signs the player in to Google Play Games and names each beast's leaderboard on
/// Android (Google Play Games) and iOS (Game Center).
/// </summary>
public class SocialManager : MonoBehaviour
{
    // Android leaderboard ids
    private const string Leaderboard_Android_BioHazard = "leaderboard_android_biohazard";
    private const string Leaderboard_Android_Salamancer = "leaderboard_android_salamancer";
    private const string Leaderboard_Android_BionicBunny = "leaderboard_android_bionicbunny";
    private const string Leaderboard_Android_BabyYeti = "leaderboard_android_babyyeti";
    private const string Leaderboard_Android_Kartherax = "leaderboard_android_kartherax";
    private const string Leaderboard_Android_ToxicMantis = "leaderboard_android_toxicmantis";
    private const string Leaderboard_Android_CarnaxJr = "leaderboard_android_carnaxjr";

    // iOS leaderboard ids
    private const string Leaderboard_iOS_BioHazard = "leaderboard_ios_biohazard";
    /// <summary>
    /// Each iOS id pairs with the Android constant for the same beast. Adding a beast means adding
    /// a constant in each block and a case in both switches.
    /// </summary>
    private const string Leaderboard_iOS_Salamancer = "leaderboard_ios_salamancer";
    private const string Leaderboard_iOS_BionicBunny = "leaderboard_ios_bionicbunny";
    private const string Leaderboard_iOS_BabyYeti = "leaderboard_ios_babyyeti";
    private const string Leaderboard_iOS_Kartherax = "leaderboard_ios_kartherax";
    private const string Leaderboard_iOS_ToxicMantis = "leaderboard_ios_toxicmantis";
    private const string Leaderboard_iOS_CarnaxJr = "leaderboard_ios_carnaxjr";

    private static SocialManager _instance;

    public static SocialManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Whichever SocialManager wakes last becomes the instance, and nothing here clears it.
        _instance = this;
        // Play Games is activated when this object wakes, before any Authenticate call can go
        // through PlayGamesPlatform.Instance.
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Only starts the sign-in; callers check PlayGamesPlatform.Instance.IsAuthenticated() before
    /// using the leaderboards.
    /// </summary>
    public void Authenticate()
    {
        // The outcome reaches HandleEvent_PlayGames_Authenticate later, and that handler only logs
        // it.
        PlayGamesPlatform.Instance.Authenticate(HandleEvent_PlayGames_Authenticate);
    }

    /// <summary>
    /// An unknown beast gets an empty id.
    /// </summary>
    public string GetLeaderboardForBeast_Android(BeastManager.BeastType beastType)
    {
        // For example, BeastType.Kartherax gives "leaderboard_android_kartherax". A new BeastType
        // with no case here falls to default.
        switch (beastType)
        {
            case BeastManager.BeastType.BioHazard:
                return Leaderboard_Android_BioHazard;
            case BeastManager.BeastType.Salamancer:
                return Leaderboard_Android_Salamancer;
            case BeastManager.BeastType.BionicBunny:
                return Leaderboard_Android_BionicBunny;
            case BeastManager.BeastType.BabyYeti:
                return Leaderboard_Android_BabyYeti;
            case BeastManager.BeastType.Kartherax:
                return Leaderboard_Android_Kartherax;
            case BeastManager.BeastType.ToxicMantis:
                return Leaderboard_Android_ToxicMantis;
            case BeastManager.BeastType.CarnaxJr:
                return Leaderboard_Android_CarnaxJr;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// This is the same mapping as the Android method, using the iOS constants. For example,
    /// BeastType.CarnaxJr gives "leaderboard_ios_carnaxjr".
    /// </summary>
    public string GetLeaderboardForBeast_iOS(BeastManager.BeastType beastType)
    {
        switch (beastType)
        {
            case BeastManager.BeastType.BioHazard:
                return Leaderboard_iOS_BioHazard;
            case BeastManager.BeastType.Salamancer:
                return Leaderboard_iOS_Salamancer;
            case BeastManager.BeastType.BionicBunny:
                return Leaderboard_iOS_BionicBunny;
            case BeastManager.BeastType.BabyYeti:
                return Leaderboard_iOS_BabyYeti;
            case BeastManager.BeastType.Kartherax:
                return Leaderboard_iOS_Kartherax;
            case BeastManager.BeastType.ToxicMantis:
                return Leaderboard_iOS_ToxicMantis;
            case BeastManager.BeastType.CarnaxJr:
                return Leaderboard_iOS_CarnaxJr;
            default:
                return string.Empty;
        }
    }

    void HandleEvent_PlayGames_Authenticate(bool success)
    {
        // The log is the only trace of the outcome, and a failed sign-in is not retried here.
        Debug.Log("Play Games sign-in: " + (success ? "signed in" : "failed"));
    }
}
