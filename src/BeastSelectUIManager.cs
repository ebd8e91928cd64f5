/*
 * Runs the beast selection screen. It shows a vertical column of avatar buttons built from
 * BeastDataManager's prefab list, a details panel for the selected beast, a live preview on a
 * scaled platform, and serum and unlock purchases. Awake does the pixel layout from the screen
 * size and Start scales the platform from those results, so Start depends on Awake's numbers.
 * Clicking an avatar runs ClickAvatar, which clears old details, recycles the previous preview,
 * fills the texts and asks BeastManager for a new preview. Purchases go out through static events
 * that carry a callback, CompletePurchaseBuySerum or CompletePurchaseUnlockSelectedBeast, for the
 * listener to invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BeastSelectUIManager : MonoBehaviour
{
    /// listeners to other classes events
    private void Awake()
    {
        _instance = this;
        btnUnlock.onClick += ClickUnlock;
        btnPlay.onClick += ClickPlay;
        btnPlay.onDisabledClick += DisabledClickPlay;
        btnChallenges.onClick += ClickChallenges;
        btnLeaders.onClick += ClickLeaders;
        // All three serum buttons share one handler; the clicked button itself says which serum is
        // meant.
        btnSerumHealth.onClick += ClickSerum;
        btnSerumStrength.onClick += ClickSerum;
        btnSerumReroll.onClick += ClickSerum;

        GameHubUIManager.onClickBeasts += HandleClick_GameHub_Beasts;
        GameHubUIManager.onClickShop += HandleClick_GameHub_Shop;
        GameHubUIManager.onClickSettings += HandleClick_GameHub_Settings;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

        Serum.onInventoryUpdate += HandleEvent_Serum_InventoryUpdate;

        // Clears texts, drops any selection and destroys previews left over from before.
        ResetDetails();

        // avatar list
        _avatarList = new List<GameObject>();

        // pixel math
        _panelAvatarListPixelHeight = Avatar_Panel_Percent_Of_Screen_Height * Screen.height;
        _avatarPixelHeight = _panelAvatarListPixelHeight / Avatars_Per_Screen;
        _avatarPixelWidth = _avatarPixelHeight;

        // layout
        panelAvatarList_HIGH.GetComponent<RectTransform>().sizeDelta = new Vector2(_avatarPixelWidth, 0);

        // more pixel math
        _panelContentPixelWidth = Screen.width - _avatarPixelWidth;

        // layout within pixel math
        panelContent_LOW.GetComponent<RectTransform>().sizeDelta = new Vector2(_panelContentPixelWidth, 0);
        panelContent_HIGH.GetComponent<RectTransform>().sizeDelta = new Vector2(_panelContentPixelWidth, 0);

        Close();
    }

    private void Start()
    {
        // Platform sprites draw at order 2 on Canvas4, below the preview at 4 and the unlock
        // particles at 5 and 6.
        SetSortingDetails(backgroundPlatform, "Canvas4", 2);

        // get original center position before transform
        // current Canvas4 scale
        float currentScale = CanvasManager.instance.canvas4.transform.localScale.x;
        // The inverse of Canvas4's scale undoes the canvas scaling applied to the platform sprite.
        float revertScale = 1/currentScale;
        
        // current preview size
        float platformWidthPercent = .3958819f;
        float platformOriginalWidthInPixels602 = .1989122f;

        // we need do two things: revert the scaling so the platform is rendered in original proportions 
        // and then set the proper scale for our current setup. because the beast preview is not equal 
        // to the platform, we need to convert the scale ourselves.

        // get the scale for the current screen size
        float originalPreviewWidth = platformWidthPercent*Screen.height;
        // Ratio of the real content width to the width the preview would have at its reference
        // share of screen height.
        float currentScaleMod = _panelContentPixelWidth/originalPreviewWidth;

        // set scale
        float platformScale = revertScale*platformOriginalWidthInPixels602*currentScaleMod;
        backgroundPlatform.transform.localScale = new Vector3(platformScale, platformScale, 1);

        // scale and particles don't scale nearly as much
        platformScale *= 2.85f;
        Vector3 bigPlatformScale = new Vector3(platformScale, platformScale, 1);
        loaderBeastPreview.transform.localScale = bigPlatformScale;
        loaderLockEffects.transform.localScale = bigPlatformScale;
    }

    #region Events

    // unlock beast
    public delegate void BeastSelectUnlockEvent(EpicButtonAvatar beastAvatar, ConfirmUIManager.ConfirmFunction function);
    /// <summary>
    /// Listeners receive the avatar together with the unlock callback to run.
    /// </summary>
    public static BeastSelectUnlockEvent onClickUnlockBeast;
    
    // beast hub
    public delegate void BeastSelectUIEvent();
    public static BeastSelectUIEvent onClickChallenges;

    // buy serum
    public delegate void BeastSelectUISerumEvent(EpicButtonSerum serum, ConfirmUIManager.ConfirmFunction function);
    public static BeastSelectUISerumEvent onClickBuySerum;

    #endregion

    #region Vars

    private const int Avatars_Per_Screen = 7;
    private const float Avatar_Panel_Percent_Of_Screen_Height = 0.885f;

    [Header("Buttons")]
    public EpicButton btnPlay;
    public EpicButton btnChallenges;
    public EpicButton btnLeaders;

    [Header("Beast Details")]
    public GameObject panelBeastDetails;
    public TextMeshProUGUI textBeastName;
    public TextMeshProUGUI textBeastPower;
    public TextMeshProUGUI textHighscore;
    public TextMeshProUGUI textBestCombo;
    public TextMeshProUGUI textEnemiesKilled;
    public TextMeshProUGUI textWins;
    public TextMeshProUGUI textWave;
    public TextMeshProUGUI textUnlockBeastName;
    public TextMeshProUGUI textUnlockPrice;

    [Header("Layout")]
    public GameObject backgroundPlatform;

    public GameObject beastSelect_LOW;
    public GameObject beastSelect_HIGH;
    public GameObject panelContent_LOW;
    public GameObject panelContent_HIGH;
    public GameObject panelAvatarList_HIGH;

    [Header("Loaders")]
    public GameObject loaderPlatform;
    public GameObject loaderParticles;
    public GameObject loaderBeastPreview;
    public GameObject loaderLockEffects;
    
    [Header("Locked Beasts")]
    public GameObject panelLocked;
    public EpicButton btnUnlock;

    [Header("Serums")]
    public GameObject panelSerumHealth;
    public GameObject panelSerumStrength;
    public GameObject panelSerumReroll;
    public EpicButtonSerum btnSerumHealth;
    public EpicButtonSerum btnSerumStrength;
    public EpicButtonSerum btnSerumReroll;
    public TextMeshProUGUI textSerumHealth;
    public TextMeshProUGUI textSerumStrength;
    public TextMeshProUGUI textSerumReroll;
    
    // states
    private bool _initialized;
    /// <summary>
    /// Avatar GameObjects in column order; index 0 is the top slot and the default selection in
    /// Open.
    /// </summary>
    private List<GameObject> _avatarList;

    // instances
    private EpicButtonAvatar _selectedAvatar;
    private EpicButtonSerum _selectedSerum;

    // variables
    private float _panelAvatarListPixelHeight;
    private float _panelContentPixelWidth;
    private float _avatarPixelHeight;
    private float _avatarPixelWidth;

    // beasts and objects
    private GameObject _activeBeastPreview;

    #endregion

    #region Singleton

    private static BeastSelectUIManager _instance;

    public static BeastSelectUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    #region Getters/Setters

    public List<GameObject> avatarList
    {
        get
        {
            return _avatarList;
        }
    }

    public EpicButtonAvatar selectedAvatar
    {
        get
        {
            return _selectedAvatar;
        }
    }

    public BeastData selectedBeastData
    {
        get
        {
            // Reads through the current avatar, so it needs a selection to exist.
            return _selectedAvatar.beastData;
        }
    }

    #endregion

    #region Event Listeners

    // Play Button
    private void ClickAvatar(EpicButton btn)
    {
        // store instances
        EpicButtonAvatar btnAvatar = btn as EpicButtonAvatar;

        // check for null btnAvatar
        if (btnAvatar == null)
        {
            // The click did not come from an avatar button, so details and previews are cleared
            // and nothing stays selected.
            Debug.LogWarning("Clicked Avatar Button is null");
            ResetDetails();
            return;
        }
        
        // check for null beast prefab
        if (btnAvatar.beastData == null)
        {
            // An avatar with no beast data is treated the same way as a non-avatar click.
            Debug.LogWarning("Avatar " + btnAvatar.name + " is missing a Beast Prefab!");
            ResetDetails();
            return;
        }

        // reset all details
        ResetDetails(true);

        // store selected beast
        _selectedAvatar = btnAvatar;

        // ResetDetails(true) above cleared _selectedAvatar and returned the old preview to the
        // pool instead of destroying all previews; only the new avatar is stored here.
        BeastData data = _selectedAvatar.beastData;
        if (data != null)
        {
            // set texts
            textBeastName.text = data.beastName;
            textBeastPower.text = data.description;
            // Stats pass through EpicUtils.addCommas for display.
            textHighscore.text = EpicUtils.addCommas(data.highScore);
            textBestCombo.text = EpicUtils.addCommas(data.bestCombo);
            textEnemiesKilled.text = EpicUtils.addCommas(data.enemiesKilled);
            textWins.text = EpicUtils.addCommas(data.wins);
            textWave.text = EpicUtils.addCommas(data.bestWave);

            // The unlock panel texts are filled for every beast, and UpdateButtons decides which
            // panel is visible.
            textUnlockBeastName.text = data.beastName;
            textUnlockPrice.text = EpicUtils.addCommas(data.price);

            // update buttons
            UpdateButtons();
        }
        
        // create new beast
        CreateBeastPreview(_selectedAvatar.beastType);
    }

    // upgrade menu
    private void ClickPlay(EpicButton btn)
    {
        // Plays whichever avatar is currently selected in the BeastAvatars button group.
        EpicButtonAvatar beastAvatar = (EpicButtonAvatar)EpicButton.GetSelectedBtnInGroup(EpicButton.BtnGroups.BeastAvatars);
        PlayGameUIManager.instance.Open(beastAvatar.beastData, beastAvatar.colorHead);
    }

    // leaderboards
    private void ClickLeaders(EpicButton btn)
    {
        // The leaderboard opens only for an authenticated Google Play Games user; otherwise
        // sign-in through SocialManager is started instead.
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            SocialManager.instance.Authenticate();
        }
    }

    // serum buttons
    private void ClickSerum(EpicButton btn)
    {
        // Stored so that CompletePurchaseBuySerum knows which serum to buy when it later runs.
        _selectedSerum = btn as EpicButtonSerum;

        if (onClickBuySerum != null) onClickBuySerum(_selectedSerum, CompletePurchaseBuySerum);
    }
    
    // beast hub
    private void ClickChallenges(EpicButton btn)
    {
        if (onClickChallenges != null) onClickChallenges();
    }
    
    // unlock beast button
    private void ClickUnlock(EpicButton btn)
    {
        // With nothing selected, no unlock request is raised.
        if (_selectedAvatar == null) { return; }

        if (onClickUnlockBeast != null) onClickUnlockBeast(_selectedAvatar, CompletePurchaseUnlockSelectedBeast);
    }

    private void DisabledClickPlay(EpicButton btn)
    {
        // A tap on the disabled Play button gets an explanatory popup instead of being ignored.
        PopupUIManager.instance.CreateDisabledPopup("Choose an unlocked Beast to play.");
    }

    private void HandleLoad_NewGame()
    {
        Close();
    }

    private void HandleEvent_Serum_InventoryUpdate()
    {
        UpdateSerumCounts();
    }


    // bottom navigation - Settings
    private void HandleClick_GameHub_Settings()
    {
        Close();
    }

    // bottom navigation - Beasts
    private void HandleClick_GameHub_Beasts()
    {
        Open();
    }

    // bottom navigation - Shop
    private void HandleClick_GameHub_Shop()
    {
        Close();
    }

    #endregion
    
    #region Open/Close Methods

    public void Open()
    {
        beastSelect_LOW.SetActive(true);
        beastSelect_HIGH.SetActive(true);

        // Avatars are built only on the first open; later opens reuse the same objects.
        if (!_initialized)
        {
            BuildBeastAvatars();
            _initialized = true;
        }
        
        // choose first beast on open
        if (_selectedAvatar == null)
        {
            _avatarList[0].GetComponent<EpicButtonAvatar>().SimulateClick();
        }
        else
        {
            _selectedAvatar.SimulateClick();
        }
        
        // update serum count
        UpdateSerumCounts();

        // update locks
        UpdateAvatarLocks();
        
        // beast select tutorial
        TutorialManager.instance.ShowBeastSelectTutorial();
    }
    
    private void Close()
    {
        beastSelect_LOW.SetActive(false);
        beastSelect_HIGH.SetActive(false);
    }

    #endregion

    #region Private Methods

    private void HideSerums()
    {
        btnSerumHealth.gameObject.SetActive(false);
        btnSerumStrength.gameObject.SetActive(false);
        btnSerumReroll.gameObject.SetActive(false);
        textSerumHealth.gameObject.SetActive(false);
        textSerumStrength.gameObject.SetActive(false);
        textSerumReroll.gameObject.SetActive(false);
    }

    private void ShowSerums()
    {
        btnSerumHealth.gameObject.SetActive(true);
        btnSerumStrength.gameObject.SetActive(true);
        btnSerumReroll.gameObject.SetActive(true);
        textSerumHealth.gameObject.SetActive(true);
        textSerumStrength.gameObject.SetActive(true);
        textSerumReroll.gameObject.SetActive(true);
    }

    // beast preview
    private void CreateBeastPreview(BeastManager.BeastType beastType)
    {
        // create a calm beast class
        _activeBeastPreview = BeastManager.instance.CreateBeastPreview(beastType);

        // On a null result, no preview is parented or sorted.
        if (_activeBeastPreview == null) { return; }

        // add to preview panel
        _activeBeastPreview.transform.SetParent(loaderBeastPreview.transform, false);
        
        // set the render queueS
        SetSortingDetails(_activeBeastPreview, "Canvas4", 4);
    }

    public void DestroyBeastPreview()
    {
        // When BeastManager no longer exists, nothing is destroyed or unloaded.
        if (BeastManager.instance != null)
        {
            // return this 
            BeastManager.instance.DestroyBeastPreviews();

            // reclaim all memory from assets no longer being used (old sprite atlases we swapped out)
            Resources.UnloadUnusedAssets();
        }
    }

    private void BuildBeastAvatars()
    {
        int slot = 0;
        foreach (GameObject avatar in BeastDataManager.instance.avatarPrefabList)
        {
            // create a new BeastAvatar
            GameObject avatarObject = Instantiate(avatar);
            // The cast yields null when the prefab's button is another EpicButton type. Such
            // objects are still placed and listed, but they get no group or click handler.
            EpicButtonAvatar avatarButton = avatarObject.GetComponent<EpicButton>() as EpicButtonAvatar;

            if (avatarButton != null)
            {
                // store avatar content
                avatarButton.SetGroup(EpicButton.BtnGroups.BeastAvatars);
                avatarButton.onClick += ClickAvatar;

                // disable beasts marked as locked
                if (avatarButton.tempLock)
                {
                    // Avatars flagged tempLock cannot be pressed at all.
                    avatarButton.interactable = false;
                }
            }

            // parent it
            avatarObject.transform.SetParent(panelAvatarList_HIGH.transform, false);
            avatarObject.transform.localScale = Vector3.one;

            // pixel perfect positioning - position, then set container to fit
            float panelYPos = _avatarPixelHeight*(slot);
            avatarObject.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, panelYPos, _avatarPixelHeight);
            UITools.SetAnchorsToCurrentPosition(avatarObject);
            
            // add to master list
            _avatarList.Add(avatarObject);
            slot++;
        }
    }

    // this is just to clear information elements
    private void ResetDetails(bool recycleBeastPreview = false)
    {
        // The selection is always dropped, so callers that keep a beast set _selectedAvatar
        // afterwards.
        _selectedAvatar = null;

        textUnlockBeastName.text = string.Empty;
        textBeastPower.text = string.Empty;
        textHighscore.text = string.Empty;
        textUnlockPrice.text = string.Empty;

        // destroy Beast Preview
        if (recycleBeastPreview)
        {
            // only if exists
            if (_activeBeastPreview != null)
            {
                // return this
                ObjectPool.Recycle(_activeBeastPreview);
            }
        }
        else
        {
            DestroyBeastPreview();
        }
    }

    private void SetSortingDetails(GameObject sortObject, string sortingLayerName, int sortingOrder)
    {
        // renderer properties
        SpriteRenderer[] objectArray = sortObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer item in objectArray)
        {
            item.sortingLayerName = sortingLayerName;
            item.sortingOrder = sortingOrder;
        }
    }
    
    public void UpdateSerumCounts()
    {
        // Counts come from each button's serum inventory; this runs on open and whenever the serum
        // inventory event fires.
        textSerumHealth.text = EpicUtils.addCommas(btnSerumHealth.serum.inventoryCount);
        textSerumStrength.text = EpicUtils.addCommas(btnSerumStrength.serum.inventoryCount);
        textSerumReroll.text = EpicUtils.addCommas(btnSerumReroll.serum.inventoryCount);
    }
    
    // locks, shows the correct lock status when initialized
    private void UpdateAvatarLocks()
    {
        EpicButtonAvatar avatarPanel;
        int slot = 0;
        // Walks the avatars in column order. The first object without an EpicButtonAvatar logs an
        // error and ends the pass, leaving later avatars unchanged.
        for (slot = 0; slot < _avatarList.Count; slot++)
        {
            avatarPanel = _avatarList[slot].GetComponent<EpicButtonAvatar>();

            if (avatarPanel == null)
            {
                Debug.LogError("Avatar is Null when attempting to update locks");
                return;
            }

            if (avatarPanel.isUnlocked)
            {
                avatarPanel.ShowAsUnlocked();
            }
            else
            {
                avatarPanel.ShowAsLocked();
            }

            // The star marker shows only for maxed beasts.
            avatarPanel.imageStar.SetActive(avatarPanel.isMaxed);
        }
    }
    
    private void UpdateButtons()
    {
        if (_selectedAvatar == null) { return; }

        // Unlocked beasts show the stats panel; locked ones swap in the unlock panel plus the lock
        // effects over the preview.
        if (_selectedAvatar.isUnlocked)
        {
            panelBeastDetails.SetActive(true);
            panelLocked.SetActive(false);
            loaderLockEffects.SetActive(false);
        }
        else
        {
            panelBeastDetails.SetActive(false);
            panelLocked.SetActive(true);
            loaderLockEffects.SetActive(true);
        }
    }

    #endregion

    #region Callbacks

    // Buy Serum Function
    public void CompletePurchaseBuySerum()
    {
        // Null when no serum button has been clicked yet or the clicked button was not an
        // EpicButtonSerum.
        if (_selectedSerum == null)
        {
            Debug.LogError("Attempting to buy a null Serum!");
            return;
        }

        _selectedSerum.serum.Purchase();
    }
	
    // Unlock Beast function
    public void CompletePurchaseUnlockSelectedBeast()
    {
        if (_selectedAvatar == null)
        {
            Debug.LogError("Attempting to unlock a null beast!");
            return;
        }

        // call unlock on the avatar
        _selectedAvatar.Unlock();
        // After unlocking, the same avatar gets a simulated click so its selection runs again.
        _selectedAvatar.SimulateClick();

        // create particles
        ParticleManager.instance.CreateParticle(
            ParticleManager.ParticleType.DebrisExplodeFull,
            Vector2.zero,
            0f,
            loaderParticles,
            loaderParticles,
            true,
            "Canvas4", // sortingLayer
            6); // sortingOrder

        // The bomb burst draws at order 5, under the debris at 6, and both sit above the preview
        // at order 4 on Canvas4.
        ParticleManager.instance.CreateParticle(
            ParticleManager.ParticleType.BombExplodeLarge,
            Vector2.zero,
            0f,
            loaderParticles,
            loaderParticles,
            true,
            "Canvas4", // sortingLayer
            5); // sortingOrder

        // play unlock sound
        AudioManager.instance.PlaySound(AudioManager.instance.explodeClip);
    }

    #endregion
}
