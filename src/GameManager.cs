/*
 * Controls the game session. It starts a game from UI events by storing the chosen beast type and
 * difficulty, pauses and resumes play through Time.timeScale, and records a win on the beast's
 * data before raising onGameOver. At startup it tries to get the time from an online service, with
 * a timeout, before initializing mutations, beast data and serums and loading the save, in that
 * order. EndCurrentGame raises the static onEndGameCleanup event, to which managers such as
 * EnemyManager subscribe to clear their pools.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour
{
    public delegate void GameEvent();
    public static GameEvent onEndGameCleanup;

    public delegate void GameOverEvent(bool didPlayerWin);
    public static GameOverEvent onGameOver;

    public const int Major_Version = 1;
    public const int Minor_Version = 2;
    public const int Build_Version = 27;

    private static GameManager _instance;
    private BeastManager.BeastType _currentBeastType;
    private GameObject _activeBeastObject;
    private Constants.Difficulty _currentDifficulty;

    private bool _sessionTimeOK;
    private DateTime _sessionDateTime;

    //
    // Property
    //
    public static GameManager instance { get { return _instance; } }
    /// <summary>
    /// Only CreateBeastInstance replaces this object.
    /// </summary>
    public GameObject activeBeastObject { get { return _activeBeastObject; } private set { _activeBeastObject = value; } }
    /// <summary>
    /// Calls GetComponent on each access and gives null when no beast exists.
    /// </summary>
    public Beast activeBeastClass
    {
        get
        {
            if (_activeBeastObject == null) return null;
            return _activeBeastObject.GetComponent<Beast>();
        }
    }

    /// <summary>
    /// Set only by StartNewGame.
    /// </summary>
    public Constants.Difficulty currentDifficulty { get { return _currentDifficulty; } private set { _currentDifficulty = value; } }

    public bool isSurvivalMode { get { return currentDifficulty == Constants.Difficulty.Survival; } }

    public bool isActiveBeastAlive
    {
        get
        {
            if (activeBeastClass == null) return false;
            return activeBeastClass.isAlive;
        }
    }
    public bool areActiveBeastTimersStopped
    {
        get
        {
            // With no beast, the timers count as stopped, which stops OnApplicationFocus from
            // opening Settings.
            if (activeBeastClass == null) return true;
            return activeBeastClass.areBeastTimersStopped;
        }
    }
    public string Version_String {
        // Joins the three version constants with dots.
        get { return Major_Version + "." + Minor_Version + "." + Build_Version; }
    }

    /// <summary>
    /// Holds the default DateTime until the online fetch succeeds; check sessionTimeOK first.
    /// </summary>
    public System.DateTime sessionDateTime
    {
        get
        {
            // This date time is retrieved from an online time service
            return _sessionDateTime;
        }
    }

    /// <summary>
    /// Stays false if the fetch times out, returns an error or gives text that cannot be parsed.
    /// </summary>
    public bool sessionTimeOK
    {
        get
        {
            return _sessionTimeOK;
        }
    }

    private void Awake()
    {
        _instance = this;
        PlayGameUIManager.onDifficultySelect += HandleClick_LayoutPlayGame_DifficultySelect;
        SettingsUIManager.onClickGiveUp += HandleClick_Settings_Quit;
        SettingsUIManager.onClickClose += HandleClick_Settings_Close;
        TitleUIManager.onQuitClick += HandleClick_Title_Quit;
        SettingsUIManager.onOpen += HandleEvent_Settings_Open;
        LoadingDoorsUIManager.onLoad_SkipBeastSelect += HandleEvent_LoadDoors_SkipBeastSelect;

        //  Increase max number of allowed profiler samples
        //  This property doesn't seem to do anything in Unity 5.4 just yet
        //  Also doesn't work in the Editor.
        Profiler.maxNumberOfSamplesPerFrame = 2000000;

        // Keeps the device screen from dimming or sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        EpicDebug.PrintActiveDebugSettings();
    }

    private void Start()
    {
        StartCoroutine(StartRoutine());
    }

    IEnumerator StartRoutine()
    {
        // Waits up to 5 real seconds for the session time before the managers below are
        // initialized; LoadAll runs last.
        yield return StartCoroutine(GetSessionDateTimeRoutine(5));
        MutationManager.instance.InitializeAllMutations();
        BeastDataManager.instance.InitializeAllBeastData();
        SerumManager.instance.InitializeAllSerums();
        SaveManager.instance.LoadAll();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        //  Pause the game whenever the app is put in the background
        //  Only pause if the game isn't already paused in some way
        if (!hasFocus && isActiveBeastAlive && !areActiveBeastTimersStopped &&
            !WaveOverUIManager.instance.gameObject.activeSelf && !GameOverUIManager.instance.gameObject.activeSelf &&
            !EpicDebug.Skip_Pause_On_Focus_Loss && Time.timeScale > 0f)
        {
            // The pause itself comes from HandleEvent_Settings_Open, subscribed to
            // SettingsUIManager.onOpen, which pauses only while the beast is alive.
            SettingsUIManager.instance.Open();
        }
    }

    //
    // Events
    //
    private void HandleClick_LayoutPlayGame_DifficultySelect(Constants.Difficulty difficulty)
    {
        EpicButtonAvatar beastAvatarBtn = (EpicButtonAvatar)EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.BeastAvatars);
        // Without a selected avatar, nothing starts and only an error is logged.
        if (beastAvatarBtn == null) { Debug.LogError("NO BEAST SELECTED!"); return; }

        StartNewGame(beastAvatarBtn.beastType, difficulty);
    }

    private void HandleEvent_Settings_Open()
    {
        if (isActiveBeastAlive) PauseGame();
    }

    private void HandleClick_Settings_Close()
    {
        StartCoroutine(ResumeGameWithCountdownRoutine());
    }

    private void HandleClick_Settings_Quit() { ResumeGame(); }

    IEnumerator ResumeGameWithCountdownRoutine()
    {
        PopupUIManager.instance.ShowDisabler();

        int countdownTicks = 3; float countdownDuration = 1.75f;
        // Example: 1.75 / (3 + 1) = 0.4375 s per tick; ticks 3, 2, 1 and 0 each show a popup,
        // which makes 1.75 s of real time in all.
        float tickDuration = countdownDuration / (countdownTicks + 1);

        while (countdownTicks >= 0)
        {
            PopupUIManager.instance.CreateCountdownPopup(countdownTicks, tickDuration);
            yield return new EpicUtils.WaitForRealSeconds(tickDuration);
            countdownTicks--;
        }

        PopupUIManager.instance.HideDisabler();
        ResumeGame();
    }

    // Title
    private void HandleClick_Title_Quit() { QuitGame(); }

    //
    // Loading
    //
    private void HandleEvent_LoadDoors_SkipBeastSelect()
    {
        // Skipping beast selection always starts BioHazard on Normal.
        StartNewGame(BeastManager.BeastType.BioHazard, Constants.Difficulty.Normal);
    }


    //
    // Public
    //
    private void StartNewGame(BeastManager.BeastType beastType, Constants.Difficulty difficulty)
    {
        // CreateBeastInstance reads _currentBeastType later, so it must be set before loading
        // starts.
        _currentBeastType = beastType;
        currentDifficulty = difficulty;

        LoadingDoorsUIManager.instance.LoadNewGame();
    }

    public void GameOver(bool didPlayerWin)
    {
        if (didPlayerWin)
        {
            BeastData activeBeastData = BeastDataManager.instance.GetBeastDataByType(activeBeastClass.beastType);
            // Relies on enum order; when the current difficulty is equal to or lower than the
            // recorded one, nothing changes.
            if (currentDifficulty > activeBeastData.difficultyComplete)
            {
                activeBeastData.difficultyComplete = currentDifficulty;

                if (currentDifficulty != Constants.Difficulty.Insane)
                {
                    // A win on Insane never sets the unlock flag.
                    TutorialManager.instance.shouldShowDifficultyUnlock = true;
                }
            }
        }

        if (onGameOver != null) onGameOver(didPlayerWin);
    }

    public void EndCurrentGame()
    {
        if (onEndGameCleanup != null) onEndGameCleanup();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResumeGame()
    {
        // Check if Settings is open - if it is, then we want to keep the game paused!!!
        // This is to prevent a bug that can occur when Settings is open and you press the Give Up btn
        if (!SettingsUIManager.instance.gameObject.activeInHierarchy)
        {
            Time.timeScale = 1f;
        }
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void PauseGameForSeconds(float seconds)
    {
        // Zero or negative durations do nothing.
        if (seconds <= 0f) return;

        StartCoroutine(PauseGameRoutine(seconds));
    }

    IEnumerator PauseGameRoutine(float seconds)
    {
        PauseGame();
        // Waits in real time, because timeScale is 0 for the whole pause.
        yield return new EpicUtils.WaitForRealSeconds(seconds);
        ResumeGame();
    }

    public void CreateBeastInstance()
    {
        //  Destroy the old Beast instance first - this is important!
        Destroy(activeBeastObject);
        activeBeastObject = null;
        // Runs after the old beast is destroyed and its reference cleared, so its assets are no
        // longer in use.
        Resources.UnloadUnusedAssets();

        activeBeastObject = BeastManager.instance.CreateBeast(_currentBeastType);
        // Parents the new beast under the Unit map loader, then resets its scale and local
        // position.
        activeBeastObject.transform.SetParent(MapManager.instance.GetLoaderByMapLayer(MapManager.MapLoader.Unit).transform);
        activeBeastObject.transform.localScale = Vector3.one;
        activeBeastObject.transform.localPosition = Vector3.zero;
    }

    public IEnumerator GetSessionDateTimeRoutine(int timeoutSeconds)
    {
        WWW www = new WWW("http://www.timeapi.org/utc/now");
        float startTime = Time.realtimeSinceStartup;

        while (!www.isDone)
        {
            // Elapsed real time is checked each frame; when it passes timeoutSeconds, the loop
            // leaves with the request unfinished.
            if (Time.realtimeSinceStartup - startTime > timeoutSeconds) break;
            yield return null;
        }

        DateTime serverDateTime;
        // An unfinished request fails isDone and goes to the timeout log; DateTime.TryParse reads
        // the text using the current culture.
        if (www.isDone && www.error == null && DateTime.TryParse(www.text, out serverDateTime))
        {
            _sessionDateTime = serverDateTime;
            _sessionTimeOK = true;
        }
        else
        {
            Debug.Log("SERVER TIME - TIMED OUT");
        }

        yield return null;
    }
}
