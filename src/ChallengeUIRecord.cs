/*
 * Fills one row of the challenges list from a Challenge: description, progress text and bar, one
 * to three centred stars, a completion checkmark and a category icon. SetupChallenge is the entry
 * point and can be called again to reuse the row for another challenge. On its first call it
 * derives the star spacing from the stars panel's height, and ShowStars and
 * GetStarAnchoredPosition depend on that width. The replace button raises the shared static
 * onClickReplace with this row and ClickReplaceConfirm, so the replacement reaches
 * ChallengesUIManager only if the listener invokes that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

public class ChallengeUIRecord : MonoBehaviour {
    public const float Checkmark_Fill_Seconds = 0.6f;
    
    public delegate void ClickReplaceEvent(ChallengeUIRecord challengeRecord, ConfirmUIManager.ConfirmFunction function);

    public CanvasGroup canvasGroup;
    [Header("Challenge Icon")]
    public RectTransform rectTransformPanelIcon;
    public Image iconChallenge;
    public Image iconWhiteGlow;
    [Header("Stars")]
    public RectTransform rectTransformPanelStars;
    public Image imageStar1;
    public Image imageStar2;
    public Image imageStar3;
    [Header("Checkmark")]
    public Image imageCheck;
    [Header("Progress Bar")]
    public Image imageProgressBar;
    public TextMeshProUGUI textProgress;
    [Header("Text")]
    public TextMeshProUGUI textDesc;
    public FontSizer_TMP fontSizerTMP;
    [Header("Replace")]
    public EpicButton btnReplace;
    /// <summary>
    /// Static, so one listener serves every row; while it is null, a replace click does nothing.
    /// </summary>
    public static ClickReplaceEvent onClickReplace;

    private bool _init = false;
    /// <summary>
    /// Horizontal distance between star centres, in anchoredPosition units; zero until the first
    /// SetupChallenge, so stars placed before then all sit on the panel position.
    /// </summary>
    private float _starPixelWidth;
    
    public Challenge challenge { get; private set; }

    private void Awake()
    {
        btnReplace.onClick += ClickReplace;
    }
    
    public void SetupChallenge(Challenge newChallenge)
    {
        if (!_init)
        {
            _init = true;
            
            // Star width is scaled by the ratio of panel height to native height, so stars keep
            // their native aspect: a panel twice the native height gives twice the native width.
            // It is measured only once, so a later panel resize is not picked up.
            float uiHeight = UITools.GetRectTransformPixelSize(rectTransformPanelStars).height;
            float heightRatio = uiHeight / ChallengesUIManager.Star_Native_Pixel_Height;
            _starPixelWidth = ChallengesUIManager.Star_Native_Pixel_Width * heightRatio;
        }
        
        challenge = newChallenge;
        
        fontSizerTMP.UpdateText(challenge.GetDescription());

        textProgress.text = challenge.progress.addCommas() + " / " + challenge.requiredCount.addCommas();

        float percentMeter = (float)challenge.progress / (float)challenge.requiredCount;

        // The bar's right anchor becomes the completed fraction clamped to 0..1, and its vertical
        // anchor is kept; 3 of 4 puts it at 0.75, and 6 of 4 stops at 1.
        Vector2 maxAnchorSize = new Vector2(EpicUtils.Clamp(percentMeter, 0f, 1f), imageProgressBar.GetComponent<RectTransform>().anchorMax.y);
        imageProgressBar.GetComponent<RectTransform>().anchorMax = maxAnchorSize;

        ShowStars(challenge.stars);

        // A zero duration hides the glow at once.
        iconWhiteGlow.CrossFadeAlpha(0, 0, true);
        btnReplace.gameObject.SetActive(false);
    
        // Uses the unclamped fraction, so meeting or passing the required count shows the
        // checkmark.
        if (percentMeter >= 1)
        {
            ShowCheckmarkComplete();
        }
        else
        {
            imageCheck.gameObject.SetActive(false);
        }
            
        // challengeIcons is indexed by the category's integer value, so its order has to follow
        // the enum.
        iconChallenge.sprite = ChallengesUIManager.instance.challengeIcons[(int)challenge.category];
    }
    
    public void ShowStars(int stars)
    {
        imageStar1.gameObject.SetActive(stars >= 1);
        imageStar2.gameObject.SetActive(stars >= 2);
        imageStar3.gameObject.SetActive(stars >= 3);
        
        imageStar1.rectTransform.anchoredPosition = GetStarAnchoredPosition(1, stars);
        imageStar2.rectTransform.anchoredPosition = GetStarAnchoredPosition(2, stars);
        imageStar3.rectTransform.anchoredPosition = GetStarAnchoredPosition(3, stars);
    }

    private void ShowCheckmarkComplete()
    {
        imageCheck.gameObject.SetActive(true);

        rectTransformPanelIcon.localScale = Vector3.one;

        imageCheck.fillAmount = 1;
    }

    private void ClickReplace(EpicButton btn)
    {
        if (onClickReplace != null)
        {
            onClickReplace(this, ClickReplaceConfirm);
        }
    }

    public void ClickReplaceConfirm()
    {
        ChallengesUIManager.instance.ReplaceChallenge(challenge);
    }

    private Vector2 GetStarAnchoredPosition(int star, int maxStars)
    {
        // Centres the stars on the panel, with the first star half a row minus half a star to the
        // left. With width 40 and 3 stars the offset starts at -40, giving -40, 0 and 40; with 2
        // stars it starts at -20, giving -20 and 20. Star 3 still gets a position while hidden.
        float startPosOffset = -((maxStars / 2f - 0.5f) * _starPixelWidth);
        float offset = startPosOffset + (star - 1) * _starPixelWidth;

        return new Vector2(rectTransformPanelStars.anchoredPosition.x + offset, rectTransformPanelStars.anchoredPosition.y);
    }
}
