/*
 * Turns touch presses and keyboard keys into attack and beast-power events for the battle, and
 * controls which buttons can be pressed. The four direction buttons and the power button send
 * pointer-down to click handlers. Each handler checks that its button is interactable and raises
 * the static onAttackClick or onBeastPowerClick event, and attack clicks also start a short
 * lockout coroutine. Wave and tutorial events switch buttons on and off, so during the tutorial
 * only the corner being taught can be hit. The public UpdateBeastPowerButtonMask redraws the power
 * cooldown fill and text.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BattleControlsUIManager : MonoBehaviour
{
    /// listeners to other classes events
    private void Awake()
    {
        _instance = this;
        
        // Buttons act on pointer-down rather than release; Update reuses these same buttons for
        // keyboard input through SimulatePointerDown.
        btnBeastPower.onPointerDown += ClickBeastPower;
        btnUpperLeft.onPointerDown += ClickUpperLeft;
        btnUpperRight.onPointerDown += ClickUpperRight;
        btnLowerLeft.onPointerDown += ClickLowerLeft;
        btnLowerRight.onPointerDown += ClickLowerRight;

        // register for events
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
        WaveManager.onTutorialStart += HandleEvent_WaveManager_TutorialStart;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;

        // Starts hidden; the new-game load event opens it.
        Close();
    }

    #region Events

    public delegate void BattleControlAttackUIEvent(Constants.BeastDirection direction);
    public static BattleControlAttackUIEvent onAttackClick;

    public delegate void BattleControlPowerUIEvent();
    public static BattleControlPowerUIEvent onBeastPowerClick;
    
    #endregion

    #region Public Vars

    // text
    public TextMeshProUGUI textBeastPowerCooldown;
    
    // buttons
    public EpicButton btnBeastPower;
    public EpicButton btnUpperLeft;
    public EpicButton btnLowerLeft;
    public EpicButton btnUpperRight;
    public EpicButton btnLowerRight;
    
    // images
    public Image maskBeastPower;
    public GameObject panelRight;
    public GameObject panelLeft;

    #endregion

    #region Singleton

    private static BattleControlsUIManager _instance;

    public static BattleControlsUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region Private Vars

    private bool _attackDisabled;
    private IEnumerator _attackDelayRoutine;
    
    #endregion

    #region Lifecycle Methods

    private void Update()
    {
        // Keys are ignored while the loading doors have the interface disabled.
        if (LoadingDoorsUIManager.instance.interfaceDisabled) { return; }

        // Key map: Space power, J upper-right, N lower-right, F upper-left, V lower-left. The
        // else-if chain handles at most one key per frame, checked in that order.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            btnBeastPower.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.J))
        {
            btnUpperRight.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            btnLowerRight.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            btnUpperLeft.SimulatePointerDown();
        }
        else if (Input.GetKeyDown(KeyCode.V))
        {
            btnLowerLeft.SimulatePointerDown();
        }
    }

    #endregion

    #region Events

    // when the beast power button is clicked
    public void ClickBeastPower(EpicButton btn)
    {
        if (!btn.interactable) { return; }

        // beast power event
        if (onBeastPowerClick != null) { onBeastPowerClick(); }

        // In the tutorial wave, using the power is the step that makes all four attack buttons
        // pressable.
        if (WaveManager.instance.isTutorialWave)
        {
            EnableAttackButtons();
        }
    }

    // when the upper left button is clicked
    public void ClickUpperLeft(EpicButton btn)
    {
        if (!btnUpperLeft.interactable) { return; }
        // Rejects a click that lands while the previous attack's lockout is still running; this
        // holds for all four direction handlers.
        if (_attackDisabled){ return;}

        // call the attack delay method
        _attackDelayRoutine = AttackDelayRoutine();
        // The coroutine sets the lockout flag before the event is raised. With no active beast
        // class it finishes inside StartCoroutine, so the flag is already false again when the
        // event fires.
        StartCoroutine(_attackDelayRoutine);

        // attack event
        if (onAttackClick != null) { onAttackClick(Constants.BeastDirection.UpperLeft); }
    }

    // when the lower left button is clicked
    public void ClickLowerLeft(EpicButton btn)
    {
        if (!btnLowerLeft.interactable) { return; }
        if (_attackDisabled){ return;}

        // call the attack delay method
        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        // attack event
        if (onAttackClick != null) { onAttackClick(Constants.BeastDirection.LowerLeft); }
    }

    // when the upper right button is clicked
    public void ClickUpperRight(EpicButton btn)
    {
        if (!btnUpperRight.interactable) { return; }
        if (_attackDisabled){ return;}

        // call the attack delay method
        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        // attack event
        if (onAttackClick != null) { onAttackClick(Constants.BeastDirection.UpperRight); }
    }

    // when the lower right button is clicked
    public void ClickLowerRight(EpicButton btn)
    {
        if (!btnLowerRight.interactable) { return; }
        if (_attackDisabled){ return;}

        // call the attack delay method
        _attackDelayRoutine = AttackDelayRoutine();
        StartCoroutine(_attackDelayRoutine);

        // attack event
        if (onAttackClick != null) { onAttackClick(Constants.BeastDirection.LowerRight); }
    }

    #endregion

    #region Open/Close Methods

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    #endregion

    #region Event Listeners

    // update cooldown mask
    public void UpdateBeastPowerButtonMask(float cooldownPercentLeft, float cooldown)
    {
        // mask
        maskBeastPower.fillAmount = cooldownPercentLeft;
        // The button becomes pressable only when the fill reaches zero; a value of 0.25 left keeps
        // it disabled.
        btnBeastPower.interactable = (cooldownPercentLeft <= 0);

        // skip this step for the tutorial
        if (WaveManager.instance.isTutorialWave)
        {
            // At the very start of a tutorial-wave cooldown (exactly 1), the countdown text is
            // blanked and the rest is skipped.
            if (cooldownPercentLeft == 1)
            {
                textBeastPowerCooldown.text = string.Empty;
                return;
            }
        }

        // text - set only if necessary avoids creating garbage
        if (cooldown > 1)
        {
            // seconds rounded up
            string seconds = Mathf.CeilToInt(cooldown).ToString();

            // only update if the value changes
            if (textBeastPowerCooldown.text != seconds)
            {
                textBeastPowerCooldown.text = seconds;
            }
        }
        else if (cooldown > 0)
        {
            // Under one second one decimal place is shown, so 0.46 shows 0.5.
            textBeastPowerCooldown.text = cooldown.ToString("0.#");
        }
        else if (textBeastPowerCooldown.text != string.Empty)
        {
            textBeastPowerCooldown.text = string.Empty;
        }
    }

    // game end
    private void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        DisableAttackButtons();
    }

    /// <summary>
    /// Tutorial opening: power and three attack buttons are off, and only upper-left is pressable.
    /// </summary>
    private void HandleEvent_WaveManager_TutorialStart(int wave)
    {
        DisableAttackButtons();

        // disable power, enable upper left
        btnBeastPower.interactable = false;

        btnUpperLeft.interactable = true;
    }

    // when tutorial updates
    private void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies)
    {
        // Each kill count hands the single pressable button to the next corner: upper-right, then
        // lower-left, then lower-right. A fourth kill leaves all four off, and other counts change
        // nothing.
        switch (deadEnemies)
        {
            case 1:
                DisableAttackButtons();
                // top right
                btnUpperRight.interactable = true;
                break;
            case 2:
                DisableAttackButtons();
                // lower left
                btnLowerLeft.interactable = true;
                break;
            case 3:
                DisableAttackButtons();
                // lower right
                btnLowerRight.interactable = true;
                break;
            case 4:
                DisableAttackButtons();
                // theme done, other stuff
                break;
            default:
                break;
        }
    }

    // new wave
    private void HandleEvent_WaveManager_WaveStart(int wave)
    {
        // Any new wave reopens all four attack buttons, undoing tutorial or game-over lockouts;
        // the power button is left as the cooldown mask set it.
        EnableAttackButtons();
    }

    private void HandleLoad_NewGame()
    {
        Open();
    }

    #endregion

    #region Private Methods

    // disable button during tutorial
    private void DisableAttackButtons()
    {
        btnUpperLeft.interactable = false;
        btnLowerLeft.interactable = false;
        btnUpperRight.interactable = false;
        btnLowerRight.interactable = false;
    }

    // start tutorial
    private void EnableAttackButtons()
    {
        btnUpperLeft.interactable = true;
        btnLowerLeft.interactable = true;
        btnUpperRight.interactable = true;
        btnLowerRight.interactable = true;
    }

    // delay all attacks
    private IEnumerator AttackDelayRoutine()
    {
        _attackDisabled = true;

        // The lockout waits 0.06 s through EpicUtils.WaitForRealSeconds, and only while
        // GameManager has an active beast class.
        if (GameManager.instance.activeBeastClass != null)
        {
            yield return new EpicUtils.WaitForRealSeconds(0.06f);
        }

        // Clearing the flag here is what lets the next attack click through.
        _attackDisabled = false;
    }

    #endregion
}
