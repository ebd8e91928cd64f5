/*
 * Runs the challenges window. Opening lays out the star bar and fills three fixed challenge
 * records from ChallengeManager's active list. It can then check for finished challenges: each
 * earned star flies into the bar and is added through ChallengeManager, a rank-up sequence plays
 * when the bar fills, and the finished challenge slides out while its replacement slides in. The
 * coroutines nest: DisplayActiveChallengesRoutine runs ChallengeCompletionRoutine for each
 * finished challenge, which runs AddStarRoutine (and RankUpRoutine) per star and then
 * ReplaceChallengeRoutine. The close button stays disabled until the save event fires and bio bits
 * are credited once at the end. Timing uses realtimeSinceStartup, so the animations ignore
 * Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class ChallengesUIManager : MonoBehaviour
{
    #region Inspector

    /// <summary>
    /// Native size of the star artwork in pixels. The on-screen star width is scaled by the bar's
    /// real height, so a bar 56 px tall gives a ratio of 0.5 and a width of 57.5 px.
    /// </summary>
    public const float Star_Native_Pixel_Height = 112;
    public const float Star_Native_Pixel_Width = 115;
    public Image imageGradient;
    public EpicButton btnClose;

    [Header("Window")]   
    public GameObject panelWindowBackground;
    public GameObject panelChallenges;

    [Header("Header")]
    public GameObject panelHeader;
    public TextMeshProUGUI textRank;
    public TextMeshProUGUI textTitle;
    public RectTransform rectTransformTextTitle;
    public Animator animatorRankUp;
    public CanvasGroup canvasGroupHeader;

    [Header("Header")]
    public GameObject panelBioBits;
    public CanvasGroup canvasGroupPanelBioBits;
    public TextMeshProUGUI textBioBits;

    [Header("Star Bar")]
    public GameObject panelStars;
    public RectTransform rectTransformPanelStars;

    [Header("Challenges")]
    public Image imageChallengesPanelBackground;
    /// <summary>
    /// The three records map to active-challenge indices 0, 1 and 2 through
    /// GetChallengeUIRecordByIndex. Any active challenge past the third has no record.
    /// </summary>
    public ChallengeUIRecord challenge0;
    public ChallengeUIRecord challenge1;
    public ChallengeUIRecord challenge2;
    /// <summary>
    /// Needs one sprite per Challenge.Category value; Awake logs an error when the counts differ.
    /// </summary>
    public List<Sprite> challengeIcons;

    [Header("Shooting Stars")]
    public GameObject shootingStar;
    public Image imageShootingStar;
    public Image imageWhiteGlow;
    public RectTransform rectTransformStarAnimations;
    public RectTransform rectTransformShootingStar;


    [Header("Yellow Stars")]
    public GameObject panelYellowStars;
    public CanvasGroup canvasGroupYellowStars;
    public Image imageYellowStar_1;
    public Image imageYellowStar_2;
    public Image imageYellowStar_3;
    public Image imageYellowStar_4;
    public Image imageYellowStar_5;
    public Image imageYellowStar_6;
    public Image imageYellowStar_7;

    [Header("White Stars")]
    public GameObject panelWhiteStars;
    public CanvasGroup canvasGroupWhiteStars;
    public Image imageWhiteStar_1;
    public Image imageWhiteStar_2;
    public Image imageWhiteStar_3;
    public Image imageWhiteStar_4;
    public Image imageWhiteStar_5;
    public Image imageWhiteStar_6;
    public Image imageWhiteStar_7;

    [Header("Gray Stars")]
    public GameObject panelGrayStars;
    public CanvasGroup canvasGroupGrayStars;
    public Image imageGrayStar_1;
    public Image imageGrayStar_2;
    public Image imageGrayStar_3;
    public Image imageGrayStar_4;
    public Image imageGrayStar_5;
    public Image imageGrayStar_6;
    public Image imageGrayStar_7;

    #endregion //Inspector

    #region Member Variables

    /// <summary>
    /// Set on the first Open, so the star width is measured only once, after the layout has a real
    /// size.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Remembers whether the full window (with close button) is showing; Update reads it to decide
    /// whether Escape may close.
    /// </summary>
    private bool _showBackgroundUI;
    /// <summary>
    /// Bio bits from rank-ups in the current display pass. It is reset at the start of each pass
    /// and moved into the player's total by SaveData.
    /// </summary>
    private int _biobitsEarned;
    /// <summary>
    /// Horizontal spacing between star slots, in the bar's pixel space; GetStarAnchoredPosition
    /// uses it.
    /// </summary>
    private float _starPixelWidth;

    private static ChallengesUIManager _instance;
    /// <summary>
    /// Raised by SaveData after completion checks or replacements so listeners can persist
    /// challenge state.
    /// </summary>
    public static ChallengeUIEvent onSaveChallengeData;

    #endregion //Member Variables

    #region Properties

    public static ChallengesUIManager instance { get { return _instance; } }

    #endregion //Properties

    /// <summary>
    /// Registers the singleton and hooks up the close button and the beast-select entry point, then
    /// hides the window at once. The checks after Close still run because they don't depend on the
    /// object being active.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        btnClose.onClick += ClickClose;

        BeastSelectUIManager.onClickChallenges += HandleClick_BeastSelect_Challenges;

        Close();     

        if (challengeIcons.Count != System.Enum.GetNames(typeof(Challenge.Category)).Length)
        {
            Debug.LogError("Challenge Icons (" + challengeIcons.Count + ") must be defined to " +
                "match enum count (" + System.Enum.GetNames(typeof(Challenge.Category)).Length + ")");
        }

        shootingStar.SetActive(false);
        panelBioBits.SetActive(false);
    }

    /// <summary>
    /// Unhooks the static event so a destroyed manager is no longer called back.
    /// </summary>
    private void OnDestroy()
    {
        BeastSelectUIManager.onClickChallenges -= HandleClick_BeastSelect_Challenges;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes only the full window, not the embedded view without a background, and
            // like the close button waits for the completion animations and their save.
            if(_showBackgroundUI && btnClose.interactable)
                Close();
        }
    }

    /// <summary>
    /// showBackgroundUI picks the full window (true) or the embedded view (false).
    /// checkForCompletion runs the star and replacement animations. showReplaceButtons makes the
    /// challenge panel interactive and shows replace buttons on unfinished challenges.
    /// </summary>
    public void Open(bool showBackgroundUI, bool checkForCompletion, bool showReplaceButtons)
    {
        if(!_init)
        {
            _init = true;

            // Height of the star bar in real pixels, used to scale the native star width.
            float height = UITools.GetRectTransformPixelSize(rectTransformPanelStars).height;
            float ratioHeight = height / Star_Native_Pixel_Height;
            _starPixelWidth = Star_Native_Pixel_Width * ratioHeight;
        }

        // With no completed runs the window is never activated. Note that this returns before
        // _showBackgroundUI is updated.
        if (PlayerManager.instance.completedRuns < 1)
            return;

        _showBackgroundUI = showBackgroundUI;
        gameObject.SetActive(true);
     
        // Records may have been left off screen by a slide that stopped when the window was
        // closed, so all three are reset to center.
        CenterChallenge(0);
        CenterChallenge(1);
        CenterChallenge(2);

        // The close button, window background, header, yellow and gray stars and gradient belong
        // only to the full window.
        btnClose.gameObject.SetActive(showBackgroundUI);
        panelWindowBackground.SetActive(showBackgroundUI);
        panelHeader.SetActive(showBackgroundUI);
        panelYellowStars.gameObject.SetActive(showBackgroundUI);
        panelGrayStars.gameObject.SetActive(showBackgroundUI);
        imageGradient.gameObject.SetActive(showBackgroundUI);

        panelBioBits.SetActive(false);
        // The embedded view uses its own panel background in place of the window.
        imageChallengesPanelBackground.gameObject.SetActive(!showBackgroundUI);

        UpdateRankAndTitle();               
        UpdateStars(ChallengeManager.instance.challengeStars, ChallengeManager.instance.starsPerRank);       
         
        StartCoroutine(DisplayActiveChallengesRoutine(showReplaceButtons, checkForCompletion));
    }

    /// <summary>
    /// One display pass. It fills the records, optionally replaces one challenge, optionally plays
    /// completions, saves if anything may have changed, then shows replace buttons. The close
    /// button is locked for the whole pass.
    /// </summary>
    private IEnumerator DisplayActiveChallengesRoutine(bool showReplaceButtons, bool checkForCompletion, Challenge replaceChallenge = null)
    {              
        // Replace buttons are only clickable when the caller asked for them.
        panelChallenges.GetComponent<CanvasGroup>().interactable = showReplaceButtons;
        panelChallenges.GetComponent<CanvasGroup>().blocksRaycasts = showReplaceButtons;
        _biobitsEarned = 0;
         
        // In the embedded view the close button is inactive, so isActiveAndEnabled is false and
        // its state is left alone.
        if (btnClose.isActiveAndEnabled)
        {
            btnClose.interactable = false;
        }

        SetupChallenges();

        // Set only by ReplaceChallenge, when a player replaces an unfinished challenge.
        if (replaceChallenge != null)
        {
            yield return StartCoroutine(ReplaceChallengeRoutine(replaceChallenge));
        }

        if (checkForCompletion)
        {
            List<Challenge> challenges = ChallengeManager.instance.GetActiveChallenges();

            for (int i = 0; i < challenges.Count; i++)
            {
                Challenge challenge = challenges[i];
                // A challenge counts as finished once progress reaches requiredCount, including
                // overshoot.
                if (challenge.progress >= challenge.requiredCount)
                {
                    yield return StartCoroutine(ChallengeCompletionRoutine(challenge));
                }
            }            
        }

        // Saving happens only when stars, rank or challenges may have changed.
        if (checkForCompletion || replaceChallenge != null)
        {
            SaveData();
        }

        if(showReplaceButtons)
        { 
            ShowReplaceButtons();
        }

        if (btnClose.isActiveAndEnabled)
        {
            btnClose.interactable = true;
        }
    }

    /// <summary>
    /// Plays one shooting star per star the challenge awards, then swaps the challenge for its
    /// replacement.
    /// </summary>
    private IEnumerator ChallengeCompletionRoutine(Challenge completedChallenge)
    {
        // Looked up before CompleteChallenge runs, while the record still holds this challenge.
        ChallengeUIRecord replaceChallengeRecord = GetChallengeUIRecordByChallenge(completedChallenge);

        yield return new EpicUtils.WaitForRealSeconds(0.4f);

        // starsLeft is decremented before ShowStars, so the record loses one star per flight. A
        // 3-star challenge shows 2, then 1, then 0.
        int starsLeft = completedChallenge.stars;
        while (starsLeft > 0)
        {
            starsLeft--;

            // setup shooting star
            shootingStar.SetActive(true);   
         
            // Hides the glow instantly; it fades in later at the impact point.
            imageWhiteGlow.CrossFadeAlpha(0f, 0f, true);
            rectTransformShootingStar.localScale = Vector3.one;

            // anim the star moving to the end of the star_bar            
            rectTransformShootingStar.SetParent(rectTransformPanelStars);
            // Stretching the star over the bar resets its size before positioning.
            rectTransformShootingStar.offsetMax = Vector2.zero;
            rectTransformShootingStar.offsetMin = Vector2.zero;

            // Reparenting with world position kept, then zeroing the anchored position, places the
            // star on the challenge's own star panel.
            rectTransformShootingStar.SetParent(replaceChallengeRecord.rectTransformPanelStars, true);
            rectTransformShootingStar.anchoredPosition = Vector2.zero;

            // Moves it back under the bar (SetParent keeps world position by default), so its
            // anchoredPosition is now in the same space as the bar slots.
            rectTransformShootingStar.SetParent(rectTransformPanelStars);

            // Get Number of Stars
            replaceChallengeRecord.ShowStars(starsLeft);

            float startTime = Time.realtimeSinceStartup;
            float percentComplete = 0.0f;
            float shootingStarSeconds = 0.1f;

            Vector2 startPosition = rectTransformShootingStar.anchoredPosition;
            // Targets the next empty slot, one past the stars already held.
            Vector2 endPosition = GetStarAnchoredPosition(ChallengeManager.instance.challengeStars + 1, ChallengeManager.instance.starsPerRank);
            while (percentComplete < 1.0f)
            {
                percentComplete = (Time.realtimeSinceStartup - startTime) / shootingStarSeconds;
                percentComplete = EpicUtils.Clamp(percentComplete, 0.0f, 1.0f);

                Vector2 newPos = Vector2.Lerp(startPosition, endPosition, percentComplete);
                rectTransformShootingStar.anchoredPosition = new Vector2(newPos.x, newPos.y);

                // Shrinks from 2.5 at launch to 1.0 on arrival.
                float newScale = 2.5f - (percentComplete * 1.5f);
                rectTransformShootingStar.localScale = new Vector3(newScale, newScale, 1f);

                // Pushing startTime forward by a growing fraction of the frame time makes progress
                // slower as the star nears the slot. For example, at 50% with a 0.016 s frame,
                // start moves 0.0072 s later.
                startTime += (0.9f * percentComplete * Time.unscaledDeltaTime);

                // Progress is clamped, so reaching exactly 1 ends the flight without waiting
                // another frame.
                if(percentComplete == 1f)
                {
                    break;
                }

                yield return null;
            }
            rectTransformShootingStar.anchoredPosition = endPosition;
           
            AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.ChallengeStar);

            // scale up shooting star
            percentComplete = 0.0f;
            startTime = Time.realtimeSinceStartup;
            // Over 0.18 s the star grows by one unit (1.0 to about 2.0) while the white glow fades
            // in.
            float scaleUpSeconds = 0.18f;

            float startScale = rectTransformShootingStar.localScale.x;
            imageWhiteGlow.CrossFadeAlpha(1f, scaleUpSeconds, true);

            while (percentComplete < 1.0f)
            {
                percentComplete = (Time.realtimeSinceStartup - startTime) / scaleUpSeconds;
                float newScale = startScale + (1f * percentComplete);

                rectTransformShootingStar.localScale = new Vector3(newScale, newScale, 1f);

                yield return null;
            }

            // scale down shooting star into star
            percentComplete = 0.0f;
            startTime = Time.realtimeSinceStartup;
            // Over 0.12 s the star shrinks by half a unit and the glow fades out in half that
            // time.
            float scaleDownSeconds = 0.12f;

            startScale = rectTransformShootingStar.localScale.x;
            imageWhiteGlow.CrossFadeAlpha(0f, (scaleDownSeconds / 2f), true);

            while (percentComplete < 1.0f)
            {
                percentComplete = (Time.realtimeSinceStartup - startTime) / scaleDownSeconds;
                float newScale = startScale - (0.5f * percentComplete);

                rectTransformShootingStar.localScale = new Vector3(newScale, newScale, 1f);

                yield return null;
            }

            shootingStar.SetActive(false);

            // The shooting star is hidden before the yellow star appears in the bar, so the two
            // never overlap.
            yield return StartCoroutine(AddStarRoutine());
        }

        yield return new EpicUtils.WaitForRealSeconds(0.1f);
        // Runs only after every star has landed and any rank-up has finished.
        yield return StartCoroutine(ReplaceChallengeRoutine(completedChallenge));
    }

    /// <summary>
    /// Adds one star through ChallengeManager and shows it. If that fills the bar, it plays the
    /// rank-up and redraws the bar with the new rank's values.
    /// </summary>
    private IEnumerator AddStarRoutine()
    {
        // Captured before IncreaseStars because that call may roll the rank over and change both
        // values.
        int stars_BeforeRankIncrease = ChallengeManager.instance.challengeStars;
        int starsPerRank_BeforeRankIncrease = ChallengeManager.instance.starsPerRank;

        ChallengeManager.instance.IncreaseStars(1);                 

        stars_BeforeRankIncrease++;
        // Shows the full bar briefly even on rank-up. With 5 stars per rank and 4 held, the local
        // count becomes 5, all five show yellow, and the rank-up branch runs.
        UpdateStars(stars_BeforeRankIncrease, starsPerRank_BeforeRankIncrease);

        // Rank up if needed
        if (stars_BeforeRankIncrease == starsPerRank_BeforeRankIncrease)
        {
            yield return new EpicUtils.WaitForRealSeconds(0.2f);

            yield return StartCoroutine(RankUpRoutine());

            // Redraws from the manager's post-rank-up star count and stars per rank.
            UpdateStars(ChallengeManager.instance.challengeStars, ChallengeManager.instance.starsPerRank);

            yield return new EpicUtils.WaitForRealSeconds(1.25f);
        }

        yield return null;
    }

    /// <summary>
    /// Swells the star bar, flashes the white stars and fades out the header. It swaps the rank and
    /// title text while the header is invisible, then fades it back in as the title shrinks to
    /// normal size.
    /// </summary>
    private IEnumerator RankUpRoutine()
    {
        animatorRankUp.SetTrigger("RankUp");
        AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.ChallengeRankUp);

        float scaleUpSeconds = 0.25f;
        float percentComplete = 0f;

        // scale up the star silouette, scale down the challenges text
        float startTime = Time.realtimeSinceStartup;

        float startStarScale = rectTransformPanelStars.localScale.x;
        float startTextScale = rectTransformTextTitle.localScale.x;
         
        // Not awaited: the bio bits popup runs alongside for about five seconds.
        StartCoroutine(FadeInOutBioBitsRoutine());
        // Credited only later, by SaveData at the end of the pass.
        _biobitsEarned += ChallengeManager.BioBits_Per_Rank_Up;

        while (percentComplete < 1.0f)
        {
            percentComplete = (Time.realtimeSinceStartup - startTime) / scaleUpSeconds;
            // The first phase clamps progress, so the bar ends at exactly +0.25 scale and the
            // white stars at full alpha.
            percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);

            // scale star silouette up
            float newStarScale = startStarScale + (percentComplete/4);
            rectTransformPanelStars.localScale = new Vector3(newStarScale, newStarScale, 1f);

            // fade in the white stars
            canvasGroupWhiteStars.alpha = percentComplete;

            // scale Rank x out
            canvasGroupHeader.alpha = 1.0f - percentComplete;

            // scale new title in
            float newTextScale = startTextScale - (percentComplete / 4f);
            rectTransformTextTitle.localScale = new Vector3(newTextScale, newTextScale, 1f);

            yield return null;
        }
        canvasGroupHeader.alpha = 0f;

        // The header alpha is 0 here, so the text changes unseen.
        UpdateRankAndTitle();

        float scaleDownSeconds = 0.25f;
        percentComplete = 0f;

        // scale down the star silouette and the title text
        startTime = Time.realtimeSinceStartup;

        startStarScale = rectTransformPanelStars.localScale.x;
        // The title restarts at 1.5 and shrinks by 0.5 to reach 1.0.
        startTextScale = 1.5f;
        
        while (percentComplete < 1.0f)
        {
            percentComplete = (Time.realtimeSinceStartup - startTime) / scaleDownSeconds;

            // scale star silouette down
            float newStarScale = startStarScale - (percentComplete/4f);
            rectTransformPanelStars.localScale = new Vector3(newStarScale, newStarScale, 1f);

            // fade Rank x in
            canvasGroupHeader.alpha = percentComplete;

            // scale new title in
            float newTextScale = startTextScale - ((percentComplete / 2f));
            rectTransformTextTitle.localScale = new Vector3(newTextScale, newTextScale, 1f);

            yield return null;
        }
        // Both scales are snapped to 1, since the second phase's progress is not clamped.
        rectTransformPanelStars.localScale = Vector3.one;
        rectTransformTextTitle.localScale = Vector3.one;

        canvasGroupWhiteStars.alpha = 0f;
    }

    /// <summary>
    /// Entry point for a replace button. It runs a pass that swaps the given challenge, keeps the
    /// replace buttons and skips the completion check. The non-null challenge makes the pass save.
    /// </summary>
    public void ReplaceChallenge(Challenge challenge)
    {
        StartCoroutine(DisplayActiveChallengesRoutine(true, false, challenge));
    }

    /// <summary>
    /// Slides the record out, has ChallengeManager complete the challenge, then fills the same
    /// record from the same list index. The replacement is assumed to occupy the slot the old
    /// challenge held.
    /// </summary>
    public IEnumerator ReplaceChallengeRoutine(Challenge challenge)
    {
        ChallengeUIRecord replaceChallengeRecord = GetChallengeUIRecordByChallenge(challenge);

        // Matches by reference against the current active list.
        int challengeIndex = ChallengeManager.instance.GetActiveChallenges().FindIndex(x => x == challenge);
        
        yield return StartCoroutine(SlideOutRoutine(challengeIndex));

        ChallengeManager.instance.CompleteChallenge(challenge); 
        replaceChallengeRecord.SetupChallenge(ChallengeManager.instance.GetActiveChallenges()[challengeIndex]);

        yield return StartCoroutine(SlideInRoutine(challengeIndex));
    }

    private IEnumerator FadeInOutBioBitsRoutine()
    {
        panelBioBits.SetActive(true);
        // Always shows the fixed per-rank-up amount, not the pass total.
        textBioBits.text = "+" + EpicUtils.addCommas(ChallengeManager.BioBits_Per_Rank_Up);
        canvasGroupPanelBioBits.alpha = 0f;

        yield return EpicUtils.FadeInUIElement(canvasGroupPanelBioBits, 0.25f, 1);

        yield return new EpicUtils.WaitForRealSeconds(4.5f);

        yield return EpicUtils.FadeOutUIElement(canvasGroupPanelBioBits, 0.25f);
    }

    /// <summary>
    /// Returns null for any index outside 0 to 2; callers log and bail on null.
    /// </summary>
    private ChallengeUIRecord GetChallengeUIRecordByIndex(int index)
    {
        switch(index)
        {
            case 0: return challenge0;
            case 1: return challenge1;
            case 2: return challenge2;
        }
        return null;
    }

    /// <summary>
    /// Compares by reference with each record's current challenge; null when none holds it.
    /// </summary>
    private ChallengeUIRecord GetChallengeUIRecordByChallenge(Challenge challenge)
    {
        if (challenge0.challenge == challenge)
        {
            return challenge0;
        }
        else if (challenge1.challenge == challenge)
        {
            return challenge1;
        }
        else if (challenge2.challenge == challenge)
        {
            return challenge2;
        }
        return null;
    }

    private void UpdateRankAndTitle()
    {
        textTitle.text = ChallengeManager.instance.activeTitle;
        textRank.text = "Rank " + ChallengeManager.instance.challengeRank;
    }

    /// <summary>
    /// Gray and white stars mark every slot up to maxStars and yellow stars mark the filled ones.
    /// White stars start hidden (alpha 0) and appear only during a rank-up.
    /// </summary>
    private void UpdateStars(int showStars, int maxStars)
    {
        ShowGrayStars(maxStars);
        ShowWhiteStars(maxStars);
        ShowYellowStars(showStars, maxStars);

        canvasGroupWhiteStars.alpha = 0f;
    }

    /// <summary>
    /// Only seven star images exist, so counts above 7 show seven.
    /// </summary>
    private void ShowYellowStars(int showStars, int maxStars)
    {
        imageYellowStar_1.rectTransform.anchoredPosition = GetStarAnchoredPosition(1, maxStars);
        imageYellowStar_2.rectTransform.anchoredPosition = GetStarAnchoredPosition(2, maxStars);
        imageYellowStar_3.rectTransform.anchoredPosition = GetStarAnchoredPosition(3, maxStars);
        imageYellowStar_4.rectTransform.anchoredPosition = GetStarAnchoredPosition(4, maxStars);
        imageYellowStar_5.rectTransform.anchoredPosition = GetStarAnchoredPosition(5, maxStars);
        imageYellowStar_6.rectTransform.anchoredPosition = GetStarAnchoredPosition(6, maxStars);
        imageYellowStar_7.rectTransform.anchoredPosition = GetStarAnchoredPosition(7, maxStars);

        imageYellowStar_1.gameObject.SetActive(showStars >= 1);
        imageYellowStar_2.gameObject.SetActive(showStars >= 2);
        imageYellowStar_3.gameObject.SetActive(showStars >= 3);
        imageYellowStar_4.gameObject.SetActive(showStars >= 4);
        imageYellowStar_5.gameObject.SetActive(showStars >= 5);
        imageYellowStar_6.gameObject.SetActive(showStars >= 6);
        imageYellowStar_7.gameObject.SetActive(showStars >= 7);
    }

    private void ShowWhiteStars(int maxStars)
    {
        imageWhiteStar_1.rectTransform.anchoredPosition = GetStarAnchoredPosition(1, maxStars);
        imageWhiteStar_2.rectTransform.anchoredPosition = GetStarAnchoredPosition(2, maxStars);
        imageWhiteStar_3.rectTransform.anchoredPosition = GetStarAnchoredPosition(3, maxStars);
        imageWhiteStar_4.rectTransform.anchoredPosition = GetStarAnchoredPosition(4, maxStars);
        imageWhiteStar_5.rectTransform.anchoredPosition = GetStarAnchoredPosition(5, maxStars);
        imageWhiteStar_6.rectTransform.anchoredPosition = GetStarAnchoredPosition(6, maxStars);
        imageWhiteStar_7.rectTransform.anchoredPosition = GetStarAnchoredPosition(7, maxStars);

        imageWhiteStar_1.gameObject.SetActive(maxStars >= 1);
        imageWhiteStar_2.gameObject.SetActive(maxStars >= 2);
        imageWhiteStar_3.gameObject.SetActive(maxStars >= 3);
        imageWhiteStar_4.gameObject.SetActive(maxStars >= 4);
        imageWhiteStar_5.gameObject.SetActive(maxStars >= 5);
        imageWhiteStar_6.gameObject.SetActive(maxStars >= 6);
        imageWhiteStar_7.gameObject.SetActive(maxStars >= 7);
    }

    private void ShowGrayStars(int maxStars)
    {
        imageGrayStar_1.rectTransform.anchoredPosition = GetStarAnchoredPosition(1, maxStars);
        imageGrayStar_2.rectTransform.anchoredPosition = GetStarAnchoredPosition(2, maxStars);
        imageGrayStar_3.rectTransform.anchoredPosition = GetStarAnchoredPosition(3, maxStars);
        imageGrayStar_4.rectTransform.anchoredPosition = GetStarAnchoredPosition(4, maxStars);
        imageGrayStar_5.rectTransform.anchoredPosition = GetStarAnchoredPosition(5, maxStars);
        imageGrayStar_6.rectTransform.anchoredPosition = GetStarAnchoredPosition(6, maxStars);
        imageGrayStar_7.rectTransform.anchoredPosition = GetStarAnchoredPosition(7, maxStars);

        imageGrayStar_1.gameObject.SetActive(maxStars >= 1);
        imageGrayStar_2.gameObject.SetActive(maxStars >= 2);
        imageGrayStar_3.gameObject.SetActive(maxStars >= 3);
        imageGrayStar_4.gameObject.SetActive(maxStars >= 4);
        imageGrayStar_5.gameObject.SetActive(maxStars >= 5);
        imageGrayStar_6.gameObject.SetActive(maxStars >= 6);
        imageGrayStar_7.gameObject.SetActive(maxStars >= 7);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void ClickClose(EpicButton btn)
    {
        Close();
    }

    /// <summary>
    /// The beast-select path always opens the full window, checks for completions and offers
    /// replace buttons.
    /// </summary>
    private void HandleClick_BeastSelect_Challenges()
    {        
        Open(true, true, true); // show Close button and window background
    }


    private void CenterChallenge(int index)
    { 
        ChallengeUIRecord challenge = GetChallengeUIRecordByIndex(index);
        if (challenge == null)
        {
            Debug.LogError("Invalid Challenge index: " + index);
            return;
        }

        // Zero anchored position is the record's resting place; the slide routines move to and
        // from it.
        challenge.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
    }

    private void MoveChallengeOffScreenLeft(int index)
    {
        ChallengeUIRecord challenge = GetChallengeUIRecordByIndex(index);
        if (challenge == null)
        {
            Debug.LogError("Invalid Challenge index: " + index);
            return;
        }

        // A full screen width to the left counts as off screen for the slide-in start.
        challenge.GetComponent<RectTransform>().anchoredPosition = new Vector3(-Screen.width, 0f);
    }

    private void MoveChallengeOffScreenRight(int index)
    {
        ChallengeUIRecord challenge = GetChallengeUIRecordByIndex(index);
        if (challenge == null)
        {
            Debug.LogError("Invalid Challenge index: " + index);
            return;
        }

        challenge.GetComponent<RectTransform>().anchoredPosition = new Vector3(Screen.width, 0f);
    }

    /// <summary>
    /// Slides from -Screen.width to 0 over 0.5 s. Alpha rises 1.5 times as fast, so the record is
    /// fully opaque at two thirds of the way. At 100% progress x reaches exactly 0, which ends the
    /// loop.
    /// </summary>
    public IEnumerator SlideInRoutine(int index)
    {
        // Positions off screen before the null check, which logs its own error for a bad index.
        MoveChallengeOffScreenLeft(index);
        ChallengeUIRecord challengeUIRecord = GetChallengeUIRecordByIndex(index);
        if (challengeUIRecord == null)
        {
            Debug.LogError("Slide In Failed - Invalid Challenge index: " + index);
            yield break;
        }

        challengeUIRecord.canvasGroup.alpha = 0f;
        RectTransform rectTransform = challengeUIRecord.GetComponent<RectTransform>();

        float startTime = Time.realtimeSinceStartup;
        while (rectTransform.anchoredPosition.x < 0f)
        {
            float percentComplete = (Time.realtimeSinceStartup - startTime) / 0.5f;
            percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);

            float xProgress = percentComplete * Screen.width;

            rectTransform.anchoredPosition = new Vector2(-Screen.width + xProgress, 0);
            challengeUIRecord.canvasGroup.alpha = Mathf.Clamp(percentComplete * 1.5f , 0f, 1f);

            yield return null;
        }

        rectTransform.anchoredPosition = Vector3.zero;
        challengeUIRecord.canvasGroup.alpha = 1f;
    }

    /// <summary>
    /// Slides from 0 to +Screen.width over 0.4 s. Alpha falls 1.5 times as fast and reaches 0 at
    /// about 67% progress. At 100% progress x equals Screen.width, which ends the loop.
    /// </summary>
    public IEnumerator SlideOutRoutine(int index)
    {
        ChallengeUIRecord challengeUIRecord = GetChallengeUIRecordByIndex(index);
        if (challengeUIRecord == null)
        {
            Debug.LogError("Slide Out Failed - Invalid Challenge index: " + index);
            yield break;
        }

        RectTransform rectTransform = challengeUIRecord.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = Vector3.zero;
        challengeUIRecord.canvasGroup.alpha = 1f;

        float startTime = Time.realtimeSinceStartup;
        while (rectTransform.anchoredPosition.x < Screen.width)
        {
            float percentComplete = (Time.realtimeSinceStartup - startTime) / 0.4f;
            percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);

            float xProgress = percentComplete * Screen.width;

            rectTransform.anchoredPosition = new Vector2(0 + xProgress, 0);
            challengeUIRecord.canvasGroup.alpha = Mathf.Clamp(1f - (percentComplete * 1.5f), 0f, 1f);

            yield return null;
        }

        rectTransform.anchoredPosition = new Vector3(Screen.width, 0f);
        challengeUIRecord.canvasGroup.alpha = 0f;
    }

    private void SaveData()
    {
        if(onSaveChallengeData != null)
        {
            // Notifies listeners first, then credits any bio bits earned in this pass.
            onSaveChallengeData();
        }
        
        if(_biobitsEarned > 0)
        {
            // Reset after crediting so a later save in the same pass cannot add them twice.
            PlayerManager.instance.totalBioBits += _biobitsEarned;
            _biobitsEarned = 0;
        }
    }

    /// <summary>
    /// Assigns the active challenges to records by list position.
    /// </summary>
    private void SetupChallenges()
    {
        List<Challenge> challenges = ChallengeManager.instance.GetActiveChallenges();
        for (int i = 0; i < challenges.Count; i++)
        {
            Challenge challenge = challenges[i];

            ChallengeUIRecord record = GetChallengeUIRecordByIndex(i);

            record.SetupChallenge(challenge);            
        }
    }

    private void ShowReplaceButtons()
    {
        List<Challenge> challenges = ChallengeManager.instance.GetActiveChallenges();
        for (int i = 0; i < challenges.Count; i++)
        {
            Challenge challenge = challenges[i];

            ChallengeUIRecord record = GetChallengeUIRecordByIndex(i);

            // Finished challenges, whose progress has reached requiredCount, get no replace
            // button.
            bool showReplaceButton = challenge.progress < challenge.requiredCount;
            record.btnReplace.gameObject.SetActive(showReplaceButton);
        }
    }

    private void HideReplaceButtons()
    {
        challenge0.btnReplace.gameObject.SetActive(false);
        challenge1.btnReplace.gameObject.SetActive(false);
        challenge2.btnReplace.gameObject.SetActive(false);
    }

    /// <summary>
    /// Centers maxStars slots on the bar's anchored position, spaced _starPixelWidth apart. With 5
    /// slots and width 50, the first offset is -(2.5-0.5)*50 = -100, so slots sit at -100, -50, 0,
    /// 50 and 100. With 4 slots they sit at -75, -25, 25 and 75.
    /// </summary>
    private Vector2 GetStarAnchoredPosition(int star, int maxStars)
    {
        float firstStarOffset = -((maxStars / 2f) - 0.5f) * _starPixelWidth;

        float starOffset = firstStarOffset + ((star - 1) * _starPixelWidth);

        return new Vector2(rectTransformPanelStars.anchoredPosition.x + starOffset, rectTransformPanelStars.anchoredPosition.y);
    }


    /// <summary>
    /// Signature of onSaveChallengeData: no arguments and no result.
    /// </summary>
    public delegate void ChallengeUIEvent();
}
