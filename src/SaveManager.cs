using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Singleton that keeps every saved value under its Constants.SaveFileTag key in one JSON file in
/// Application.persistentDataPath. LoadAll lays the saved values over a SaveBlob of defaults and
/// hands it to the load listeners; once each has answered with LoadOk, saving is on and every
/// change is written as it happens. A key missing from the file, or saved as null, keeps its
/// default, so older saves still load.
/// </summary>
public class SaveManager : MonoBehaviour
{
    private const string Save_File_Name = "SaveData.json";

    private static readonly JsonSerializerOptions File_Json_Options = new JsonSerializerOptions() { WriteIndented = true };

    public delegate void LoadEvent(SaveBlob saveBlob);
    public static LoadEvent onLoadSaveDataComplete;

    public delegate void SaveEvent();
    /// <summary>
    /// Raised once every load listener has applied the loaded values.
    /// </summary>
    public static SaveEvent onSavingNowOk;

    private static SaveManager _instance;

    public static SaveManager instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The file's contents: tag name - saved value.
    /// </summary>
    private JsonObject _savedValues = new JsonObject();
    private int _loadListenerCount;
    private int _loadOkCount;
    /// <summary>
    /// Off while the listeners apply the loaded values, so the change events they raise write
    /// nothing.
    /// </summary>
    private bool _isSavingOk;

    private string saveFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, Save_File_Name); }
    }

    void Awake()
    {
        _instance = this;

        PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;
        PlayerManager.onBioBitsMultiplierUpdate += HandleEvent_PlayerManager_BioBitsMultiplierUpdate;
        PlayerManager.onCompletedRun += HandleEvent_PlayerManager_CompletedRun;
        PlayerManager.onAdCountChange += HandleEvent_PlayerManager_AdCountChange;
        PlayerManager.onAdTimeReset += HandleEvent_PlayerManager_AdTimeReset;
        PlayerManager.onDailyReward += HandleEvent_PlayerManager_DailyReward;
        AudioManager.onSoundEnabledChange += HandleEvent_AudioManager_SoundEnabledChange;
        AudioManager.onMusicEnabledChange += HandleEvent_AudioManager_MusicEnabledChange;
        BeastData.onBeastUnlock += HandleEvent_BeastData_BeastUnlock;
        BeastData.onHighScoreUpdate += HandleEvent_BeastData_HighScoreUpdate;
        BeastData.onDifficultyComplete += HandleEvent_BeastData_DifficultyComplete;
        BeastData.onWinUpdate += HandleEvent_BeastData_WinUpdate;
        BeastData.onEnemiesKilledUpdate += HandleEvent_BeastData_EnemiesKilledUpdate;
        BeastData.onBestComboUpdate += HandleEvent_BeastData_BestComboUpdate;
        BeastData.onBestWaveUpdate += HandleEvent_BeastData_BestWaveUpdate;
        ListItemMutation.onMutationLevelChange += HandleEvent_ListItemMutation_MutationLevelChange;
        Serum.onInventoryUpdate += HandleEvent_Serum_InventoryUpdate;
        TutorialManager.onTutorialShownEvent += HandleEvent_TutorialManager_TutorialShown;
        ChallengesUIManager.onSaveChallengeData += SaveChallengeData;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;
    }

    /// <summary>
    /// Needs the GameManager, BeastDataManager, MutationManager and SerumManager data initialized,
    /// since the SaveBlob defaults are built from it.
    /// </summary>
    public void LoadAll()
    {
        if (File.Exists(saveFilePath))
        {
            _savedValues = JsonNode.Parse(File.ReadAllText(saveFilePath)).AsObject();
        }

        SaveBlob saveBlob = new SaveBlob();

        saveBlob.totalBioBits = LoadValue(Constants.SaveFileTag.BioBits, saveBlob.totalBioBits);
        saveBlob.biobitsMultiplier = LoadValue(Constants.SaveFileTag.BioBitsMultiplier, saveBlob.biobitsMultiplier);
        saveBlob.isMusicEnabled = LoadValue(Constants.SaveFileTag.MusicEnabled, saveBlob.isMusicEnabled);
        saveBlob.isSoundEnabled = LoadValue(Constants.SaveFileTag.SoundEnabled, saveBlob.isSoundEnabled);
        saveBlob.completedRuns = LoadValue(Constants.SaveFileTag.CompletedRuns, saveBlob.completedRuns);
        saveBlob.adsWatched = LoadValue(Constants.SaveFileTag.AdsWatched, saveBlob.adsWatched);
        // The times are null in the defaults when the session time is unknown, and PlayerManager
        // then leaves them unread.
        saveBlob.adResetTime = LoadValue(Constants.SaveFileTag.AdResetTime, saveBlob.adResetTime);
        saveBlob.dailyRewardTime = LoadValue(Constants.SaveFileTag.DailyRewardTime, saveBlob.dailyRewardTime);

        saveBlob.beastUnlocks = LoadDictionary(Constants.SaveFileTag.BeastUnlocks, saveBlob.beastUnlocks);
        saveBlob.difficultyCompletion = LoadDictionary(Constants.SaveFileTag.DifficultyCompletion, saveBlob.difficultyCompletion);
        saveBlob.mutationLevels = LoadDictionary(Constants.SaveFileTag.MutationLevels, saveBlob.mutationLevels);
        saveBlob.serumInventory = LoadDictionary(Constants.SaveFileTag.SerumInventory, saveBlob.serumInventory);
        saveBlob.beastHighScores = LoadDictionary(Constants.SaveFileTag.BeastHighScores, saveBlob.beastHighScores);
        saveBlob.beastWins = LoadDictionary(Constants.SaveFileTag.BeastWins, saveBlob.beastWins);
        saveBlob.enemiesKilled = LoadDictionary(Constants.SaveFileTag.EnemiesKilled, saveBlob.enemiesKilled);
        saveBlob.bestCombos = LoadDictionary(Constants.SaveFileTag.BestCombo, saveBlob.bestCombos);
        saveBlob.bestWaves = LoadDictionary(Constants.SaveFileTag.BestWaves, saveBlob.bestWaves);
        saveBlob.tutorialStatus = LoadDictionary(Constants.SaveFileTag.TutorialStatus, saveBlob.tutorialStatus);

        // The three challenge lists are saved together, so they keep the same length.
        saveBlob.currentChallengeIds = LoadValue(Constants.SaveFileTag.CurrentChallengeIds, saveBlob.currentChallengeIds);
        saveBlob.challengeDifficulties = LoadValue(Constants.SaveFileTag.ChallengeDifficulties, saveBlob.challengeDifficulties);
        saveBlob.challengesProgress = LoadValue(Constants.SaveFileTag.ChallengesProgress, saveBlob.challengesProgress);
        saveBlob.newChallengeId = LoadValue(Constants.SaveFileTag.NewestChallengeId, saveBlob.newChallengeId);
        saveBlob.challengeRank = LoadValue(Constants.SaveFileTag.ChallengeRank, saveBlob.challengeRank);
        saveBlob.challengeStars = LoadValue(Constants.SaveFileTag.ChallengeStars, saveBlob.challengeStars);

        if (onLoadSaveDataComplete != null)
        {
            // Every listener answers with LoadOk while the event runs, so the count is taken first.
            _loadOkCount = 0;
            _loadListenerCount = onLoadSaveDataComplete.GetInvocationList().Length;
            onLoadSaveDataComplete(saveBlob);
        }
    }

    /// <summary>
    /// Each load listener calls this once it has applied its values. The last answer turns saving
    /// on.
    /// </summary>
    public void LoadOk()
    {
        _loadOkCount++;
        if (_loadOkCount < _loadListenerCount) return;

        _isSavingOk = true;

        if (onSavingNowOk != null)
        {
            onSavingNowOk();
        }
    }

    /// <summary>
    /// Writes the active challenges (id, progress and difficulty, by position), the newest story
    /// challenge id, stars and rank.
    /// </summary>
    public void SaveChallengeData()
    {
        if (!_isSavingOk) return;

        List<int> challengeIds = new List<int>();
        List<int> challengesProgress = new List<int>();
        List<int> challengeDifficulties = new List<int>();
        foreach (Challenge challenge in ChallengeManager.instance.GetActiveChallenges())
        {
            challengeIds.Add(challenge.id);
            challengesProgress.Add(challenge.progress);
            challengeDifficulties.Add((int)challenge.difficultyRequired);
        }

        SetValue(Constants.SaveFileTag.CurrentChallengeIds, challengeIds);
        SetValue(Constants.SaveFileTag.ChallengesProgress, challengesProgress);
        SetValue(Constants.SaveFileTag.ChallengeDifficulties, challengeDifficulties);
        SetValue(Constants.SaveFileTag.NewestChallengeId, ChallengeManager.instance.newestChallengeId);
        SetValue(Constants.SaveFileTag.ChallengeStars, ChallengeManager.instance.challengeStars);
        SetValue(Constants.SaveFileTag.ChallengeRank, ChallengeManager.instance.challengeRank);
        WriteSaveFile();
    }

    #region Reading and writing

    private T LoadValue<T>(string tag, T defaultValue)
    {
        JsonNode savedValue;
        if (!_savedValues.TryGetPropertyValue(tag, out savedValue) || savedValue == null)
        {
            return defaultValue;
        }

        return savedValue.Deserialize<T>();
    }

    /// <summary>
    /// Saved entries replace the default ones key by key, so a key the save lacks (a beast or
    /// mutation added since) keeps its default.
    /// </summary>
    private Dictionary<int, T> LoadDictionary<T>(string tag, Dictionary<int, T> defaultValues)
    {
        Dictionary<int, T> savedValues = LoadValue<Dictionary<int, T>>(tag, null);
        if (savedValues == null)
        {
            return defaultValues;
        }

        foreach (KeyValuePair<int, T> item in savedValues)
        {
            defaultValues[item.Key] = item.Value;
        }

        return defaultValues;
    }

    private void SetValue<T>(string tag, T value)
    {
        _savedValues[tag] = JsonSerializer.SerializeToNode(value);
    }

    private void SaveValue<T>(string tag, T value)
    {
        if (!_isSavingOk) return;

        SetValue(tag, value);
        WriteSaveFile();
    }

    private void WriteSaveFile()
    {
        _savedValues[Constants.SaveFileTag.GameVersion] = GameManager.instance.Version_String;

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(saveFilePath, _savedValues.ToJsonString(File_Json_Options));
    }

    #endregion

    #region Change events

    void HandleEvent_PlayerManager_BioBitsUpdate(int newCurrency)
    {
        SaveValue(Constants.SaveFileTag.BioBits, newCurrency);
    }

    void HandleEvent_PlayerManager_BioBitsMultiplierUpdate(bool hasMultiplier)
    {
        SaveValue(Constants.SaveFileTag.BioBitsMultiplier, hasMultiplier);
    }

    void HandleEvent_PlayerManager_CompletedRun(int completedRuns)
    {
        SaveValue(Constants.SaveFileTag.CompletedRuns, completedRuns);
    }

    void HandleEvent_PlayerManager_AdCountChange(int adCount)
    {
        SaveValue(Constants.SaveFileTag.AdsWatched, adCount);
    }

    /// <summary>
    /// Stored in the round-trip "O" format that PlayerManager parses.
    /// </summary>
    void HandleEvent_PlayerManager_AdTimeReset(System.DateTime adResetTime)
    {
        SaveValue(Constants.SaveFileTag.AdResetTime, adResetTime.ToString("O"));
    }

    void HandleEvent_PlayerManager_DailyReward(System.DateTime rewardTime)
    {
        SaveValue(Constants.SaveFileTag.DailyRewardTime, rewardTime.ToString("O"));
    }

    void HandleEvent_AudioManager_SoundEnabledChange(bool newValue)
    {
        SaveValue(Constants.SaveFileTag.SoundEnabled, newValue);
    }

    void HandleEvent_AudioManager_MusicEnabledChange(bool newValue)
    {
        SaveValue(Constants.SaveFileTag.MusicEnabled, newValue);
    }

    void HandleEvent_BeastData_BeastUnlock()
    {
        SaveValue(Constants.SaveFileTag.BeastUnlocks, BeastDataManager.instance.GetBeastUnlocks());
    }

    void HandleEvent_BeastData_HighScoreUpdate()
    {
        SaveValue(Constants.SaveFileTag.BeastHighScores, BeastDataManager.instance.GetBeastHighScores());
    }

    void HandleEvent_BeastData_DifficultyComplete()
    {
        SaveValue(Constants.SaveFileTag.DifficultyCompletion, BeastDataManager.instance.GetDifficultyCompletion());
    }

    void HandleEvent_BeastData_WinUpdate()
    {
        SaveValue(Constants.SaveFileTag.BeastWins, BeastDataManager.instance.GetWins());
    }

    void HandleEvent_BeastData_EnemiesKilledUpdate()
    {
        SaveValue(Constants.SaveFileTag.EnemiesKilled, BeastDataManager.instance.GetEnemiesKilled());
    }

    void HandleEvent_BeastData_BestComboUpdate()
    {
        SaveValue(Constants.SaveFileTag.BestCombo, BeastDataManager.instance.GetBestCombos());
    }

    void HandleEvent_BeastData_BestWaveUpdate()
    {
        SaveValue(Constants.SaveFileTag.BestWaves, BeastDataManager.instance.GetBestWaves());
    }

    void HandleEvent_ListItemMutation_MutationLevelChange(Mutation mutation)
    {
        SaveValue(Constants.SaveFileTag.MutationLevels, MutationManager.instance.GetMutationLevelDict());
    }

    void HandleEvent_Serum_InventoryUpdate()
    {
        Dictionary<int, int> serumInventory = new Dictionary<int, int>();
        foreach (Serum serum in SerumManager.instance.GetAllSerums().Values)
        {
            serumInventory.Add((int)serum.serumId, serum.inventoryCount);
        }

        SaveValue(Constants.SaveFileTag.SerumInventory, serumInventory);
    }

    void HandleEvent_TutorialManager_TutorialShown()
    {
        SaveValue(Constants.SaveFileTag.TutorialStatus, TutorialManager.instance.GetTutorialStatus());
    }

    /// <summary>
    /// Otherwise progress made in the last wave of a run would only be saved if a challenge
    /// completed.
    /// </summary>
    void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        SaveChallengeData();
    }

    #endregion
}
