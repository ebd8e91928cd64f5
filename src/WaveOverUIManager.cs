using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/********************************************
* The Wave Over Window / Menu that is        
* displayed after a Wave is defeated            
********************************************/

public class WaveOverUIManager : MonoBehaviour
{
    #region Public Delegates

    public delegate void AnimationEvent();
    public delegate void WaveOverBuySerumEvent(EpicButtonSerum btnSerum, ConfirmUIManager.ConfirmFunction function);
    #endregion

    #region Public Events

    public static AnimationEvent onMutationAddComplete;
    public static WaveOverBuySerumEvent onClickBuySerum;

    #endregion

    #region Public Members

    /// <summary>
    /// All four timings below are measured with real time, so the slides and pauses still run if
    /// the game's time scale is zero.
    /// </summary>
    private const float Slide_In_Menu_Duration = 0.75f; //How quickly the Mutation menu should slide in
    private const float Slide_In_Menu_Delay = 1.5f; //Time that the UI should wait before sliding up
    private const float Slide_Out_Menu_Duration = 0.5f; //How quickly the Mutation menu should slide out
    private const float Slide_Out_Menu_Delay = 1f; //Time that the UI should wait after finishing before starting a new wave
    
    public GameObject loaderParticles;
    public CanvasGroup canvasGroupGradient;

    [Header("Mutate Window")]
    public GameObject menuMutate;
    public GameObject panelMutateOptions;
    public GameObject panelLeftBracket;
    public GameObject panelRightBracket;

    [Header("Mutations")]
    public EpicButtonMutation btnMutateOption1;
    public EpicButtonMutation btnMutateOption2;
    public EpicButtonMutation btnMutateOption3;

    [Header("Text")]
    public TextMeshProUGUI textMutationName;
    public TextMeshProUGUI textMutationDesc;
    public FontSizer_TMP textMutationDesc_Sizer;

    [Header("Buttons")]
    public EpicButton btnMutate;
    public TextMeshProUGUI textBtnMutate;

    [Header("Serums")]
    public GameObject menuSerums;
    public GameObject panelSerums;
    public CanvasGroup canvasGroupSerums;

    public EpicButtonSerum btnSerumHealth;
    public EpicButtonSerum btnSerumStrength;
    public EpicButtonSerum btnSerumReroll;
    public TextMeshProUGUI textSerumHealth;
    public TextMeshProUGUI textSerumStrength;
    public TextMeshProUGUI textSerumReroll;

    public GameObject menuActiveMutations;
    public GameObject panelActiveMutations;
    public CanvasGroup canvasGroupActiveMutations;

    #endregion

    #region Private Members

    private List<GameObject> _mutateBtns;
    private float _slideDistanceY;
    private List<Mutation> _currentMutationOptions;
    private EpicButtonSerum _selectedSerum;

    private static WaveOverUIManager _instance;

    #endregion

    #region Properties

    public static WaveOverUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region Unity Functions

    void Awake()
    {
        // Last instance to wake wins. Other scripts reach this screen through the static instance.
        _instance = this;
        // All three option buttons share one handler, which reads the Mutation from whichever
        // button was clicked.
        btnMutateOption1.onClick += ClickMutationPreview;
        btnMutateOption2.onClick += ClickMutationPreview;
        btnMutateOption3.onClick += ClickMutationPreview;
        btnMutate.onClick += ClickMutate;

        btnSerumHealth.onClick += ClickSerum;
        btnSerumStrength.onClick += ClickSerum;
        btnSerumReroll.onClick += ClickSerum;

        btnSerumHealth.onDisabledClick += DisabledClickSerum;
        btnSerumStrength.onDisabledClick += DisabledClickSerum;
        btnSerumReroll.onDisabledClick += DisabledClickSerum;

        // These subscriptions are made before Close() deactivates the object, so the static events
        // still reach this hidden window.
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

        // The window starts hidden. Open() is the only place that activates it.
        Close();

        //Setup Mutate Buttons
        _mutateBtns = new List<GameObject>();
        // The list order matters: index i here is paired with option i in _currentMutationOptions.
        // Passing more than three options would index past the end of this list.
        _mutateBtns.Add(btnMutateOption1.gameObject);
        _mutateBtns.Add(btnMutateOption2.gameObject);
        _mutateBtns.Add(btnMutateOption3.gameObject);

        // Half the screen height. For example, 1920 px gives 960, which is enough to push the
        // panel off the bottom.
        _slideDistanceY = Screen.height / 2f;
        _currentMutationOptions = new List<Mutation>();
    }

    void Start()
    {
        //Set the button ImageMutations to be the same dimensions as the mutate panel's height
        float mutationBtnSize = UITools.GetRectTransformPixelSize(panelMutateOptions.GetComponent<RectTransform>()).height;
        // A width equal to the panel height makes each button square. A height delta of 0 keeps
        // the anchor-driven height.
        btnMutateOption1.GetComponent<RectTransform>().sizeDelta = new Vector2(mutationBtnSize, 0);
        btnMutateOption2.GetComponent<RectTransform>().sizeDelta = new Vector2(mutationBtnSize, 0);
        btnMutateOption3.GetComponent<RectTransform>().sizeDelta = new Vector2(mutationBtnSize, 0);

        //Push the mutation buttons to the left and right
        float mutationBtnOffset = .99f * mutationBtnSize;
        // Each button is offset by 0.99 of its width, so the three buttons overlap slightly with
        // no visible gap. The middle button stays at the centre.
        UITools.MoveTo(btnMutateOption1.gameObject, new Vector2(-mutationBtnOffset, 0));
        UITools.MoveTo(btnMutateOption3.gameObject, new Vector2(mutationBtnOffset, 0));

        // Worked example: width 1080 and size 300 give an offset of 297, so 1080 - 891 = 189 px is
        // left over, which is 94.5 px per side or about 0.0875 of the screen.
        float emptySide = (Screen.width - (mutationBtnOffset * 3)) / 2f; //This is how much space is left over on the sides of the buttons
        float emptyPercent = emptySide / Screen.width; //This is the percent of screen that is not covered by buttons
        //Move the left bracket's anchor to crop it an expose more of the 1st Mutation Button
        var anchorMaxLeft = panelLeftBracket.GetComponent<RectTransform>().anchorMax;
        anchorMaxLeft.x = emptyPercent;
        panelLeftBracket.GetComponent<RectTransform>().anchorMax = anchorMaxLeft;

        //Move the right bracket's anchor to crop it an expose more of the 3rd Mutation Button
        var anchorMinRight = panelRightBracket.GetComponent<RectTransform>().anchorMin;
        anchorMinRight.x = 1f - emptyPercent;
        panelRightBracket.GetComponent<RectTransform>().anchorMin = anchorMinRight;
        
        // Serums stay locked until SlideInPanels refreshes their availability.
        DisableSerumPanel();
    }

    #endregion

    #region Button Handlers

    void ClickMutate(EpicButton btn)
    {
        //Only allow selects if there are buttons to interact with
        EpicButtonMutation selectedBtn = (EpicButtonMutation)EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.WaveOverMutationOption);

        //Ignore input attempts when there is no button selected
        if (WaveManager.instance.isPastMutationChoices == false && selectedBtn == null)
        {
            // With no selection and mutation choices still available, the click is ignored and the
            // Mutate button stays as it is.
            return;
        }
        //If we didn't prevent input until here, then its time to selected this as our chosen Mutation

        //Disable the Mutate button since we are going to process that choice now
        btnMutate.interactable = false;
        
        //Add/Replace the selected Mutation
        if (selectedBtn != null)
        {
            Mutation mutation = selectedBtn.GetMutationParam();
            mutation.DoConfirmActions();
        } else {
            //we went past the final mutation, close without selecting a mutation
            instance.SlideOutAllPanels();
        }

        //Close the Serums menu
        SlideOutAllPanels();
        DisableSerumPanel();
    }

    public void ClickMutationPreview(EpicButton btn)
    {
        EpicButtonMutation mutateBtn = (EpicButtonMutation)btn;
        Mutation mutation = mutateBtn.GetMutationParam();
        //If this btn doesn't have a mutation, just ignore the click
        if (mutation == null)
        {
            //Display nothing in the Mutation Details Panel
            ClearMutationDetails();
            // The click is dropped without enabling the Mutate button, so a button with no
            // mutation can never be confirmed.
            Debug.LogError("This mutation Button does not have a Mutation param defined!");
            return;
        }

        textMutationName.text = mutation.name;
        textMutationDesc.text = mutation.GetDescription(false);

        //Enable the Mutate Btn
        btnMutate.interactable = true;
        //Preview the mutation in the level
        mutation.DoPreviewActions();
    }

    void ClickSerum(EpicButton btn)
    {
        EpicButtonSerum serumBtn = (EpicButtonSerum)btn;
        Serum serum = serumBtn.serum;
        // A serum in stock is used at once. With none in stock, the confirm flow runs instead and
        // the serum is bought and used in CompletePurchaseBuySerum.
        if (serum.inventoryCount > 0)
        {
            serum.Use();
        } else {
            //show confirm
            _selectedSerum = serumBtn;
            if (onClickBuySerum != null)
            {
                onClickBuySerum(_selectedSerum, CompletePurchaseBuySerum);
            }
        }
        
        //Update button availability and counts
        UpdateSerumPanel();
    }

    void DisabledClickSerum(EpicButton btn)
    {
        EpicButtonSerum serumBtn = (EpicButtonSerum)btn;
        Serum serum = serumBtn.serum;
        // This only runs for disabled serum buttons, and it lets the player see why the serum is
        // unavailable.
        serum.ShowError();
    }

    #endregion

    #region Public Functions

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        //don't open the window if the hero was forced to run off before it died
        if (GameManager.instance.isActiveBeastAlive == false){
            // When the active beast is not alive, the window stays closed and no slide-in is set
            // up.
            return;
        }

        //Make sure the Mutations come from off screen at the bottom
        MoveMutationPanelOffScreenBottom();
        //Hide the serum and active mutation bars. We animate them back in after the opening
        HideSerumsBar();
        HideMutationBar();
        gameObject.SetActive(true);
        //Start transparent and fade in the gradient background
        canvasGroupGradient.alpha = 0f;
        StartCoroutine(EpicUtils.FadeInUIElement(canvasGroupGradient, 1f, 0.8f));
    }

    void ClearMutationDetails()
    {
        textMutationName.text = string.Empty;
        textMutationDesc.text = string.Empty;
    }

    public void SlideOutAllPanels()
    {
        ToggleMutationBtns(false);
        // The option buttons are locked immediately. The slide itself waits Slide_Out_Menu_Delay
        // first.
        StartCoroutine(SlideOutAllPanelsRoutine());
    }

    public void SlideInPanels(List<Mutation> mutationOptions)
    {
        // Serum availability is refreshed here, and this is the only place the panel is re-enabled
        // after DisableSerumPanel.
        UpdateSerumPanel();
        _currentMutationOptions = mutationOptions;
        
        // Once mutation choices are exhausted, the button reads CONTINUE and is usable without a
        // selection, which ClickMutate allows.
        if (WaveManager.instance.isPastMutationChoices == false) {
            BuildMutationButtons();
        } else {
            btnMutate.interactable = true;
            textBtnMutate.text = "CONTINUE";
            textMutationName.text = "Mutations Maxed";
            textMutationDesc_Sizer.UpdateText("No more Mutations available.");
            panelLeftBracket.SetActive(false);
            panelRightBracket.SetActive(false);
            panelMutateOptions.SetActive(false);
        }
        
        // Options stay locked while the panel slides in. SlideInMutationPanelRoutine unlocks them
        // when the panel reaches its final position.
        ToggleMutationBtns(false);
        StartCoroutine(SlideInPanelsRoutine());
    }

    void BuildMutationButtons()
    {
        textBtnMutate.text = "MUTATE";
        panelRightBracket.SetActive(true);
        panelLeftBracket.SetActive(true);
        panelMutateOptions.SetActive(true);
        // A null option leaves its button with whatever mutation it held before.
        for (int i = 0; i < _currentMutationOptions.Count; i++)
        {
            Mutation mutation = _currentMutationOptions[i];
            if (mutation == null)
            {
                Debug.LogWarning("Unable to setup null mutation in select panel");
                continue;
            }
            //Setup the Mutation Select panel
            EpicButtonMutation mutateBtn = _mutateBtns[i].GetComponent<EpicButtonMutation>();
            if (mutateBtn == null)
            {
                Debug.LogWarning("Unable to setup null btn mutation in select panel!");
                continue;
            }
            //Get the right icon for our mutation
            mutateBtn.GetComponent<Image>().sprite = MutationManager.instance.GetIconById(mutation.mutId, MutationManager.IconStyle.Max);
            //Tell the btn what mutation it is associated with
            mutateBtn.SetMutationParam(mutation);
        }

        //Make sure no btns are selected to start. We don't want to accidentally apply a mutation right away
        EpicButton.DeselectAllInGroup(EpicButton.BtnGroups.WaveOverMutationOption);
        //Clear the details text
        textMutationName.text = "Mutations";
        textMutationDesc_Sizer.UpdateText("Tap icons to preview Mutations, then press Mutate to apply.");
        //The Mutate button needs to be off until the user selects a Mutation
        btnMutate.interactable = false;
    }

    public void RerollMutations()
    {
        StartCoroutine(RerollMutationsRoutine());
    }
    #endregion

    #region Private Functions

    IEnumerator RerollMutationsRoutine()
    {
        //Reroll
        var newMutations = MutationManager.instance.GetMutationChoices(_currentMutationOptions);
        // The previous options are passed in so the manager can choose a new set from them.
        _currentMutationOptions = newMutations;
        //Recycle the preview maps
        MapManager.instance.RecyclePreviewLoaders();
        //Rebuild Buttons
        BuildMutationButtons();

        // This waits one frame so the rebuilt buttons are laid out before the explosion effect
        // plays over them.
        yield return null;
        //Animate the new options sliding in with a bomb
        ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.BombExplode, Vector2.zero, 0, loaderParticles, loaderParticles, true, "Canvas2", 5);
        AudioManager.instance.PlaySound(AudioManager.instance.explodeClip);
    }

    void MoveMutationPanelOffScreenBottom()
    {
        menuMutate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -_slideDistanceY);
    }

    void ToggleMutationBtns(bool interactable)
    {
        // When past the choices, the options panel is inactive and its buttons are left alone.
        if (WaveManager.instance.isPastMutationChoices == true) {
            return;
        }
        for (int i = 0; i < _currentMutationOptions.Count; i++)
        {
            Mutation mutation = _currentMutationOptions[i];
            if (mutation == null)
            {
                continue;
            }
            //Setup the Mutation Select panel
            EpicButtonMutation mutateBtn = _mutateBtns[i].GetComponent<EpicButtonMutation>();
            if (mutateBtn == null)
            {
                continue;
            }
            //Disable the mutation buttons as we bring this menu in
            mutateBtn.interactable = interactable;
        }
    }

    public void HideSerumsBar() {
        canvasGroupSerums.alpha = 0f;
    }

    public void HideMutationBar() {
        canvasGroupActiveMutations.alpha = 0f;
    }

    public void UpdateSerumPanel()
    {
        //Update Availability of Serums
        btnSerumHealth.interactable = ((!btnSerumHealth.serum.wasUsedThisWave) && btnSerumHealth.serum.IsAvailable());
        btnSerumStrength.interactable = ((!btnSerumStrength.serum.wasUsedThisWave) && btnSerumStrength.serum.IsAvailable());
        btnSerumReroll.interactable = ((!btnSerumReroll.serum.wasUsedThisWave) && btnSerumReroll.serum.IsAvailable());

        //Update Counts
        textSerumHealth.text = EpicUtils.addCommas(btnSerumHealth.serum.inventoryCount);
        textSerumStrength.text = EpicUtils.addCommas(btnSerumStrength.serum.inventoryCount);
        textSerumReroll.text = EpicUtils.addCommas(btnSerumReroll.serum.inventoryCount);
    }

    public void DisableSerumPanel()
    {
        btnSerumHealth.interactable = false;
        btnSerumStrength.interactable = false;
        btnSerumReroll.interactable = false;
    }

    IEnumerator SlideInMutationPanelRoutine()
    {
        float startTime = Time.realtimeSinceStartup;
        MoveMutationPanelOffScreenBottom();
        RectTransform rect = menuMutate.GetComponent<RectTransform>();
        // This is negative, equal to -_slideDistanceY. For example, -960 at 0.375 s gives p = 0.5
        // and y = -480.
        float distance = rect.anchoredPosition.y;

        while (rect.anchoredPosition.y < 0)
        {
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            float percentComplete = elapsedTime / Slide_In_Menu_Duration;
            Vector2 newPosition = new Vector2(0f, (1f - percentComplete) * distance);
            // Clamping at 0 keeps the panel from overshooting and ends the loop on the frame where
            // p reaches 1.
            if (newPosition.y > 0)
            {
                newPosition.y = 0;
            }
            rect.anchoredPosition = newPosition;
            yield return null;
        }

        //Finalize the slide-in
        rect.anchoredPosition = new Vector2(0f, 0f);
        // The tutorial is shown only after the panel is fully in place.
        TutorialManager.instance.ShowMutationSelectTutorial();

        //Enable the mutation buttons
        ToggleMutationBtns(true);
    }

    IEnumerator SlideOutMutationPanelRoutine()
    {
        //Move the slider down in 1/2 second
        var startTime = Time.realtimeSinceStartup;
        RectTransform rect = menuMutate.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0f, 0f);
        while (rect.anchoredPosition.y > -_slideDistanceY)
        {
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            float percentComplete = elapsedTime / Slide_Out_Menu_Duration;
            // The clamp keeps the panel at exactly -_slideDistanceY once time passes the duration,
            // which ends the loop.
            if (percentComplete < 0) {
                percentComplete = 0;
            } else if (percentComplete > 1) {
                percentComplete = 1;
            }
            Vector2 newPosition = new Vector2(0f, percentComplete * -_slideDistanceY);
            rect.anchoredPosition = newPosition;
            yield return null;
        }

        //Finalize the slide-out
        MoveMutationPanelOffScreenBottom();
        
        //Clear the current Mutation options
        _currentMutationOptions.Clear();

        //Wait a moment before closing the window
        yield return new EpicUtils.WaitForRealSeconds(Slide_Out_Menu_Delay);
        // The window closes before the next wave starts, so the wave never begins under this
        // overlay.
        Close(); //Close the window and obsure the screen
        //Start the next wave
        WaveManager.instance.StartWave();
    }

    IEnumerator SlideOutAllPanelsRoutine()
    {
        //Because the mutate button swallows many touch events we disable interactivity in many menus at once. 
        //Wait a bit so the player doesn't accidentally interact with the Map Selection Menu or Hero Selection menu
        yield return new EpicUtils.WaitForRealSeconds(Slide_Out_Menu_Delay);

        // These run in parallel. Only the mutation slide-out goes on to close the window and start
        // the wave.
        StartCoroutine(SlideOutMutationPanelRoutine());
        StartCoroutine(EpicUtils.FadeOutUIElement(canvasGroupSerums, .5f, 0));
        StartCoroutine(EpicUtils.FadeOutUIElement(canvasGroupGradient, 1.25f, 0));
        StartCoroutine(EpicUtils.FadeOutUIElement(canvasGroupActiveMutations, 1f, 0));
    }

    IEnumerator SlideInPanelsRoutine()
    {
        //Wait a moment for the hero boss UI to fade out
        if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId)
        {
            yield return new EpicUtils.WaitForRealSeconds(Slide_In_Menu_Delay);
        }

        StartCoroutine(EpicUtils.FadeInUIElement(canvasGroupSerums, .5f, 1f));
        // This waits for the slide to finish so the active-mutation bar fades in last.
        yield return StartCoroutine(SlideInMutationPanelRoutine());
        StartCoroutine(EpicUtils.FadeInUIElement(canvasGroupActiveMutations, Slide_In_Menu_Duration, 1f));
    }

    #endregion

    #region Event Handlers

    void HandleEvent_GameManager_EndGameCleanup()
    {
        Close();
    }

    void CompletePurchaseBuySerum()
    {
        if (_selectedSerum == null) {
            Debug.LogError("Attempting to buy a null Serum!");
            return;
        }
        // Purchase happens before use so that Use finds the serum in stock.
        _selectedSerum.serum.Purchase();
        _selectedSerum.serum.Use();
        UpdateSerumPanel();
    }

    #endregion
}
