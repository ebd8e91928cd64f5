/*
 * Guides the player through the battle tutorial by lighting one of four corner glow markers at a
 * time. Awake registers for wave, game-over and new-game events and then hides the object. Loading
 * a new game reactivates it, and OnEnable then clears every glow and lights the upper-left one
 * only when the start-game tutorial is reported as shown. Each tutorial progress count moves the
 * glow to the next corner, while a wave start or game over clears them all.
 */
using UnityEngine;

public class BattleControlsTutorialUIManager : MonoBehaviour
{
    /// listeners to other classes events
    private void Awake()
    {
        // Whichever instance runs Awake last becomes the one the static property returns.
        _instance = this;
        WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

        // Starts hidden; the new-game load handler opens it again, which triggers OnEnable.
        Close();
    }

    #region Events

    public delegate void TutorialUIEvent();
    public static TutorialUIEvent onTutorialComplete;

    #endregion
    
    #region Vars

    public GameObject tutorialGlowUL;
    public GameObject tutorialGlowLL;
    public GameObject tutorialGlowUR;
    public GameObject tutorialGlowLR;
    public GameObject panelRight;
    public GameObject panelLeft;

    
    // states
    public enum ThumbPositions { Upper, Lower, Off }


    // pixel variables
    float _panelPixelWidth;
    float _panelPixelHeight;

    #endregion

    #region Singleton

    private static BattleControlsTutorialUIManager _instance;

    public static BattleControlsTutorialUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region Update

    private void OnEnable ()
    {
        InitTutorial();
    }

    #endregion

    #region Open/Close Methods

    public void Open ()
    {
        gameObject.SetActive(true);
    }

    public void Close ()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region Event Listeners

    private void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        DisableTutorial();
        Close();
    }

    private void HandleLoad_NewGame()
    {
        Open();
    }

    private void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies)
    {
        // Progress is ignored while the active beast is dead, so whatever glow was lit stays as it
        // was.
        if (!GameManager.instance.isActiveBeastAlive) { return; }

        // Clearing first keeps at most one corner lit at any time.
        DisableTutorial();

        // After the clear above, counts 1, 2 and 3 light the upper-right, lower-left and
        // lower-right glows in turn; 4 and any other count leave all four off.
        switch (deadEnemies)
        {
            case 1:
                // top right
                tutorialGlowUR.GetComponent<Animator>().SetBool("isActive", true);
                break;
            case 2:
                // lower left
                tutorialGlowLL.GetComponent<Animator>().SetBool("isActive", true);
                break;
            case 3:
                // lower right
                tutorialGlowLR.GetComponent<Animator>().SetBool("isActive", true);
                break;
            case 4:
                // theme done, other stuff
                break;
            default:
                break;
        }
    }

    private void HandleEvent_WaveManager_WaveStart(int wave)
    {
        DisableTutorial();
    }

    #endregion

    #region Other Private Methods

    private void InitTutorial()
    {
        DisableTutorial();

        // The upper-left corner is the first step, lit only once the start-game tutorial has been
        // shown.
        if (TutorialManager.instance.WasTutorialShown(TutorialManager.Tutorial.StartGame))
        {
            // upper left
            tutorialGlowUL.GetComponent<Animator>().SetBool("isActive", true);
        }
    }

    /// <summary>
    /// Turns all four glows off through each Animator's isActive flag; every path that lights a
    /// corner calls this first.
    /// </summary>
    private void DisableTutorial ()
    {
        tutorialGlowUL.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowUR.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowLL.GetComponent<Animator>().SetBool("isActive", false);
        tutorialGlowLR.GetComponent<Animator>().SetBool("isActive", false);
    }

    #endregion
}
