/*
 * Shows a toast when a challenge's progress becomes full. Awake subscribes to
 * ChallengeManager.onChallengeProgressFull and hides the object. Each event activates it, sets the
 * icon, resets the flash and checkmark, and starts a coroutine. The coroutine slides the toast in
 * from the left, pulses its scale and flash while filling the checkmark, holds, slides it back out
 * and deactivates it. The slides and the pulse are timed with Time.realtimeSinceStartup, so
 * Time.timeScale does not affect them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChallengeToastUIManager : MonoBehaviour {

    const float Slide_In_Seconds = 0.6f;
    const float Slide_Out_Seconds = 0.4f;
    public const float Checkmark_Fill_Seconds = 0.6f;

    public RectTransform rectTransformToast;
    public Image imageChallengeIcon;
    
    public Image imageFlash;
    public Image imageCheck;

    /// <summary>
    /// Distance the toast slides, fixed at a third of the screen width in Awake; a 1080-pixel-wide
    /// screen gives 360.
    /// </summary>
    float _slideDistance;
        
    static ChallengeToastUIManager _instance;
    public static ChallengeToastUIManager instance {
        get {
            return _instance;
        }
    }
        
    void Awake() {
        // The most recent instance to wake replaces any earlier one as the static accessor.
        _instance = this;
        
        ChallengeManager.onChallengeProgressFull += HandleEvent_ChallengeManager_ChallengeProgressFull;
        _slideDistance = Screen.width / 3.0f;
        Close();
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    void HandleEvent_ChallengeManager_ChallengeProgressFull (Challenge challenge) {
        
        // Open has to run before StartCoroutine, because Unity cannot start a coroutine on an
        // inactive GameObject.
        Open();
        PopulateToast(challenge);
        StartCoroutine(SlideInOutRoutine());
    }

    void PopulateToast(Challenge challenge) {
        // The challenge category, cast to int, is the index into ChallengesUIManager's icon array.
        imageChallengeIcon.sprite = ChallengesUIManager.instance.challengeIcons[ (int)(challenge.category) ];
        // A zero duration makes the flash transparent at once.
        imageFlash.CrossFadeAlpha(0.0f, 0.0f, true);
        imageCheck.fillAmount = 0.0f;
    }

    IEnumerator SlideInOutRoutine() {
        MoveToastOffScreenLeft();
        
        float startTime = Time.realtimeSinceStartup;
        float percentComplete = 0.0f;
        while (rectTransformToast.anchoredPosition.x < 0) {
            
            percentComplete = (Time.realtimeSinceStartup - startTime) / Slide_In_Seconds;
            
            percentComplete = Mathf.Clamp(percentComplete, 0.0f, 1.0f);
            // With a distance of 360, at 0.3 seconds the progress is 0.5 and x is -180; x reaches
            // 0 at 0.6 seconds and the loop ends.
            Vector2 newPosition = new Vector2(-_slideDistance + percentComplete*_slideDistance, 0.0f);
            if (newPosition.x > 0) {
                newPosition.x = 0;
            }
            rectTransformToast.anchoredPosition = newPosition;

            yield return null;
        }
        rectTransformToast.anchoredPosition = new Vector2(0.0f, 0.0f);
        
        AudioManager.instance.PlayUISound( AudioManager.UISoundTypes.ChallengeComplete );
        
        // Pop the toast and fade in and out a flash
        percentComplete = 0.0f;
        startTime = Time.realtimeSinceStartup;
        imageCheck.fillAmount = percentComplete;
        while (percentComplete < 1.0f) {
            
            // Expand and contract
            percentComplete = (Time.realtimeSinceStartup - startTime) / Checkmark_Fill_Seconds;
            // Rises to a peak at the midpoint and then falls, so the scale tops out near 1.1 and
            // the flash alpha near 0.85.
            float scaleFactor = ( percentComplete < 0.5f ) ? percentComplete : 1.0f - percentComplete;
            scaleFactor *= 0.2f;
            rectTransformToast.localScale = new Vector3(1.0f + scaleFactor, 1.0f + scaleFactor, 1.0f);
            
            
            // Fade flash alpha in and out
            float alpha = ( percentComplete < 0.5f ) ? percentComplete : 1.0f - percentComplete;
            alpha *= 1.7f;
            imageFlash.CrossFadeAlpha(alpha, 0.0f, true);
            
            // Grow checkmark
            imageCheck.fillAmount = percentComplete;
            

            yield return null;
        }
        
        // Reset the scale and checkmark fill
        rectTransformToast.localScale = Vector3.one;
        imageCheck.fillAmount = 1.0f;
        
        // Hold for a bit
        yield return new EpicUtils.WaitForRealSeconds(2.1f);
        
        // Slide off screen
        startTime = Time.realtimeSinceStartup;
        percentComplete = 0.0f;
        while (rectTransformToast.anchoredPosition.x > -_slideDistance) {
            
            // Progress is not clamped here; the check below caps any overshoot at the off-screen
            // position.
            percentComplete = (Time.realtimeSinceStartup - startTime) / Slide_Out_Seconds;
            
            Vector2 newPosition = new Vector2(percentComplete * -_slideDistance, 0.0f);
            if (newPosition.x < -_slideDistance) {
                newPosition.x = -_slideDistance;
            }
            rectTransformToast.anchoredPosition = newPosition;

            yield return null;
        }
        rectTransformToast.anchoredPosition = new Vector2(-_slideDistance, 0.0f);
        Close();
        
        yield return null;
    }

    void MoveToastOffScreenLeft() {
        Debug.Log("Slide Distance: " + _slideDistance);
        rectTransformToast.anchoredPosition = new Vector2(-_slideDistance, 0.0f);
    }
}
