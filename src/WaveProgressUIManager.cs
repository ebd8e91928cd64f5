/*
 * Shows a progress bar for the current wave, driven by static events from WaveManager,
 * LoadingDoorsUIManager and GameManager that Awake subscribes to and OnDestroy removes. A new game
 * activates the object with the bar hidden. Each wave start either hides the bar for final or
 * tutorial waves, or resets it to empty and shows it. Progress changes stretch the bar's right
 * anchor, and game over deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveProgressUIManager : MonoBehaviour {

    #region Public Members

    public Image imageProgressBar;

    #endregion

    #region Private Members

    private static WaveProgressUIManager _instance;

    #endregion

    #region Properties

    public static WaveProgressUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region UNITY FUNCTIONS
    void Awake()
    {
        _instance = this;
        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        WaveManager.onWaveProgressChange += HandleEvent_WaveManager_WaveProgressChange;
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;

        // Subscribing before deactivating matters because static event delegates are still invoked
        // while the object is inactive, which is how HandleLoad_NewGame can reopen it.
        Close();
    }

    void OnDestroy()
    {
        WaveManager.onWaveStart -= HandleEvent_WaveManager_WaveStart;
        WaveManager.onWaveProgressChange -= HandleEvent_WaveManager_WaveProgressChange;
        LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
        GameManager.onGameOver -= HandleEvent_GameManager_GameOver;
    }

    #endregion

    #region Public Functions

    public void Close()
    {
        gameObject.SetActive(false);
    }

    #endregion


    #region Private Functions

    void Open()
    {
        gameObject.SetActive(true);
    }

    #endregion

    #region EVENT HANDLERS

    void HandleLoad_NewGame()
    {
        Open();
        HideProgressBar();
    }

    void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        //Close any Menus that Pop Up
        Close();
    }

    void HandleEvent_WaveManager_WaveStart(int wave)
    {
        if (WaveManager.instance.isFinalWave || WaveManager.instance.isTutorialWave)
        {
            HideProgressBar();
        } else
        {
            ResetWaveProgress();
            ShowProgressBar();
        }
    }

    void HandleEvent_WaveManager_WaveProgressChange(int deadEnemies, int totalEnemies)
    {
        // The float cast avoids integer division: 3 of 10 dead gives 0.3, so anchorMax.x becomes
        // 0.28.
        float percent = deadEnemies / (float)totalEnemies;
        //move the right anchor to show progress from left to right.
        // -.02 to cover the rounded edges on the progress bar for visual complete
        Vector2 anchorMax = new Vector2(EpicUtils.Clamp(percent - .02f, 0f, 1f), imageProgressBar.GetComponent<RectTransform>().anchorMax.y);
        imageProgressBar.GetComponent<RectTransform>().anchorMax = anchorMax;
    }

    #endregion

    void ShowProgressBar()
    {
        imageProgressBar.enabled = true;
    }

    void HideProgressBar()
    {
        imageProgressBar.enabled = false;
    }

    void ResetWaveProgress()
    {
        // Passing 0 of 1 gives percent 0, and the clamp lifts -0.02 to 0, collapsing the bar to
        // its left edge.
        HandleEvent_WaveManager_WaveProgressChange(0, 1);
    }
}
