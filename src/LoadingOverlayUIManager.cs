/*
 * Runs the full-screen loading overlay shown between waves. SlideInRoutine drops the top panel in
 * from above, shows the wave name and, outside survival mode, lights the wave-progress bulbs.
 * SlideOutRoutine lifts the panel back off screen. WaitForTap shows the tap prompt and finishes on
 * the next button tap or space press. The animations read real time, so they keep running when the
 * game's time scale is zero.
 */
using System.Collections;
using TMPro;
using UnityEngine;
        
public class LoadingOverlayUIManager : MonoBehaviour
{
    /// <summary>
    /// Seconds of real time that SlideInRoutine waits after starting the bulb animations, so they
    /// can play before the coroutine ends.
    /// </summary>
    private const float Light_Animation_Time = 2f;

    [Header("Top Panel")]
    public RectTransform panelTop;
    public TextMeshProUGUI textWaveName;
    public RectTransform panelWaveProgress;
    public Animator animatorWaveLightBulb1;
    public Animator animatorWaveLightBulb2;
    public Animator animatorWaveLightBulb3;
    public Animator animatorWaveLightBulb4;
    public Animator animatorWaveLightBulb5;
    public Animator animatorWaveLightBulb6;
    public Animator animatorWaveLightBulb7;
    public Animator animatorWaveLightBulb8;
    public Animator animatorWaveLightSkull9;        

    [Header("Touch Panel")]
    public GameObject panelTapToContinue;
    public EpicButton btnTapToContinue;

    [Header("Tap To Start / Loading")]
    public GameObject panelLoading;
    public Animator animatorTapToContinue;
    public TextMeshProUGUI textLoading;

    private bool _ready;

    private static LoadingOverlayUIManager _instance;
    public static LoadingOverlayUIManager instance
    {
        get { return _instance; }
    }
    
    private void Awake()
    {
        _instance = this;

        btnTapToContinue.onClick += ClickTapToContinue;
        
        // The overlay starts hidden. Update only runs while the object is active, so the space key
        // only counts while the overlay is showing.
        Close();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space works like a tap. It sets _ready even when nothing is waiting, but WaitForTap
            // clears _ready first, so an earlier press cannot end a later wait.
            ClickTapToContinue(btnTapToContinue);
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        textLoading.text = "Loading...";
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the loading panel, with the top panel and the tap prompt hidden. Unlike
    /// SlideInRoutine, it does not open the challenges UI.
    /// </summary>
    public void ShowLoading()
    {
        textLoading.text = "Loading...";
        panelTop.gameObject.SetActive(false);
        panelLoading.gameObject.SetActive(true);
        ToggleTapToContinue(false);
        
        gameObject.SetActive(true);
    }

    public IEnumerator SlideInRoutine(int wave)
    {
        Open();
        panelLoading.SetActive(true);

        panelTop.gameObject.SetActive(true);
        ChallengesUIManager.instance.Open(false, false, false);              
        textWaveName.text = WaveManager.instance.currentWaveName;
        panelWaveProgress.gameObject.SetActive(!GameManager.instance.isSurvivalMode);
        
        // The panel is parked one screen height up, so the slide always starts above the screen
        // and the loop condition holds on the first pass.
        MoveTopPanelOffScreen();
        var startTime = Time.realtimeSinceStartup;
        
        while(panelTop.anchoredPosition.y > 0)
        {
            // The slide takes 0.5 s. At 0.25 s, percentComplete is 0.5 and y is half the screen
            // height. The loop ends on the frame where the clamp reaches 1 and y becomes 0.
            var percentComplete = (Time.realtimeSinceStartup-startTime)/.5f;
            percentComplete = Mathf.Clamp(percentComplete, 0, 1);
            var yPosition = Mathf.Clamp((1f-percentComplete)*Screen.height, 0, Screen.height);
            panelTop.anchoredPosition = new Vector2(0, yPosition);
            yield return null;
        }

        // Survival mode hides the progress bar, so it skips both the bulbs and the pause.
        if (!GameManager.instance.isSurvivalMode)
        {            
            UpdateWaveLights(wave);
            yield return new EpicUtils.WaitForRealSeconds(Light_Animation_Time);
        }
    }

    public IEnumerator SlideOutRoutine()
    {        
        panelLoading.SetActive(false);
        ChallengesUIManager.instance.Close();
        
        var startTime = Time.realtimeSinceStartup;
        
        var duration = .75f;
        
        // The slide takes 0.75 s and runs from 0 up to Screen.height. At 0.375 s the panel is
        // halfway up. The clamp makes the last frame land exactly on Screen.height, which ends the
        // loop.
        while(panelTop.anchoredPosition.y < Screen.height)
        {
            var percentComplete = (Time.realtimeSinceStartup-startTime)/duration;
            percentComplete = Mathf.Clamp(percentComplete, 0, 1);
            var newPosition = new Vector2(0, percentComplete*Screen.height);
            panelTop.anchoredPosition = newPosition;
            yield return null;
        }
        
        // Parking and hiding the panel puts it in the starting state that SlideInRoutine expects.
        MoveTopPanelOffScreen();
        panelTop.gameObject.SetActive(false);
    }

    private void ClickTapToContinue(EpicButton btn)
    {
        ToggleTapToContinue(false);
        _ready = true;    
    }
    
    private void MoveTopPanelOffScreen()
    {
        panelTop.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height);
    }

    private void ToggleTapToContinue(bool show)
    {
        // Only showing the prompt changes the text and the animator. Hiding it leaves "TAP TO
        // START" in textLoading until Open or ShowLoading writes it again.
        if (show)
        {
            textLoading.text = "TAP TO START";
            animatorTapToContinue.SetBool("TapToContinue", true);
        }

        btnTapToContinue.interactable = show;
        panelTapToContinue.SetActive(show);
    }

    public IEnumerator WaitForTap()
    {
        _ready = false;
        ToggleTapToContinue(true);

        while (!_ready)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Light i is compared with completedWave = wave - 1. For wave 4: lights 1–2 get Complete,
    /// light 3 gets Explode, light 4 gets Activate and lights 5–9 get Incomplete. For wave 1 there
    /// is no completed light, so light 1 gets Activate.
    /// </summary>
    public void UpdateWaveLights(int wave)
    {
        for(int i=1; i<10; i++)
        {               
            var animator = GetLightAnimatorByWave(i);
            var completedWave = wave - 1;
            
            if(i < completedWave)
            {
                animator.SetTrigger("Complete");
            }
            else if(i == completedWave)
            {
                animator.SetTrigger("Explode");
            }
            else if(i == wave)
            {
                animator.SetTrigger("Activate");
            }             
            else if(i > wave)
            {
                animator.SetTrigger("Incomplete");
            }
        }
    }

    /// <summary>
    /// Maps 1–8 to the bulbs and 9 to the skull. Any other number returns null, and
    /// UpdateWaveLights only asks for 1–9.
    /// </summary>
    private Animator GetLightAnimatorByWave(int wave)
    {
        switch (wave)
        {
            case 1:
                return animatorWaveLightBulb1;
            case 2:
                return animatorWaveLightBulb2;
            case 3:
                return animatorWaveLightBulb3;
            case 4:
                return animatorWaveLightBulb4;
            case 5:
                return animatorWaveLightBulb5;
            case 6:
                return animatorWaveLightBulb6;
            case 7:
                return animatorWaveLightBulb7;
            case 8:
                return animatorWaveLightBulb8;
            case 9:
                return animatorWaveLightSkull9;
            default:
                return null;
        }
    }
}
