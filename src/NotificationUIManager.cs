/*
 * Shows one tutorial or notification at a time over a gradient backdrop. Each layout is picked
 * from layoutList by its LayoutStyle. An optional focus object is moved under the overlay's focus
 * holder, and an arrow can be placed on it. Close, or the next ShowNotification, puts the focus
 * object back under its original parent. Close then runs the stored callback. Tapping the
 * full-screen disabler button closes the notice only when tap-anywhere is on and the active layout
 * allows clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationUIManager : MonoBehaviour 
{
    /// <summary>
    /// Stored by ShowNotification and invoked at the end of Close.
    /// </summary>
    public delegate void CallFunctionOnClose();

    /// <summary>
    /// Every value except None is used as an index into layoutList, so the list must follow this
    /// order: Style_PlinkChat at 0 through Style_TitleImage at 5.
    /// </summary>
    public enum LayoutStyle
    {
        None = -1,
        Style_PlinkChat,
        Style_SystemInfo,
        Style_PlinkSad,
        Style_DifficultyUnlocked,
        Style_DailyReward,
		Style_TitleImage,
    }

    public enum ArrowStyle
    {
        None = 0,
        Above,
		Below,
		Left,
		Right
    }

    public GameObject panelLayouts;

    [Header("Layouts")]
    public List<GameObject> layoutList;
    public GameObject imageGradient;
	public GameObject loaderFocusObject;
    public GameObject panelArrow;
	public EpicButton btnDisabler;

    /// <summary>
    /// Alpha values for the backdrop's CanvasGroup. A higher value gives a more opaque gradient.
    /// </summary>
    public const float Gradient_Alpha_Light = 0.32f;
    public const float Gradient_Alpha_Normal = 0.75f;
    public const float Gradient_Alpha_Dark = 0.88f;

    private CallFunctionOnClose _callFunctionOnClose;
    
	/// <summary>
	/// The focus object and the parent it came from are kept so Close can move it back.
	/// </summary>
	private RectTransform _rectTransformFocusObject;
	private RectTransform _rectTransformOriginalParent;
	private RectTransform _rectTransformLoaderFocusObject;
    
    private RectTransform _rectTransformPanelArrow;

    private CanvasGroup _canvasGroupImageGradient;

    private Layout _activeLayout;

	private bool _tapAnywhereToClose;

    private static NotificationUIManager _instance;
    public static NotificationUIManager instance
    {
        get { return _instance; }
    }

	private void Awake()
	{
        _instance = this;
        
        panelArrow.SetActive(false);
        
		_canvasGroupImageGradient = imageGradient.GetComponent<CanvasGroup>();

		_rectTransformLoaderFocusObject = loaderFocusObject.GetComponent<RectTransform>();

        _rectTransformPanelArrow = panelArrow.GetComponent<RectTransform>();
        // The arrow is sized to 20% of screen width by 10% of screen height, so on 1920×1080 it is
        // 384×108.
        _rectTransformPanelArrow.sizeDelta = new Vector2(Screen.width*.2f, Screen.height*.1f);

		btnDisabler.onClick += ClickClose;
		
		// Close hides the overlay at startup. No callback has been stored yet, so none runs.
		Close();
	}

    private void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
	{
		// Passing true to SetParent keeps the world position, so the object does not jump when it
		// goes back to its own parent.
		if (_rectTransformFocusObject != null && _rectTransformOriginalParent != null)
        {     
			_rectTransformFocusObject.SetParent(_rectTransformOriginalParent, true);
        }

        ResetArrow();
		_rectTransformFocusObject = null;
		_rectTransformOriginalParent = null;
        
        HideAllLayouts();

		gameObject.SetActive(false);

		// The callback runs after the overlay is hidden. It is not cleared, so every later Close
		// call runs it again until ShowNotification stores a new one.
		if (_callFunctionOnClose != null)
        {
			_callFunctionOnClose();
        }
	}

    /// <summary>
    /// Normal backdrop with tap-anywhere close, and no focus object, close button or arrow.
    /// </summary>
    public void ShowSimpleNotification(LayoutStyle layoutStyle, LayoutParams layoutParams, CallFunctionOnClose callFunctionOnClose = null)
    {
        ShowNotification(Gradient_Alpha_Normal, true, null, null, ArrowStyle.None, layoutStyle, layoutParams, callFunctionOnClose);
    }

    public void ShowSimpleNotificationDark(LayoutStyle layoutStyle, LayoutParams layoutParams, CallFunctionOnClose callFunctionOnClose = null)
    {
        ShowNotification(Gradient_Alpha_Dark, true, null, null, ArrowStyle.None, layoutStyle, layoutParams, callFunctionOnClose);
    }
    
    public enum NotificationCloseMode
    {
        None,
        Click,
        PointerDown
    }

    /// <summary>
    /// Can be called while a notice is already open. Its focus object, arrow, layout and callback
    /// are all replaced.
    /// </summary>
    public void ShowNotification(float gradientAlpha, bool tapAnywhereToClose, GameObject focusObject, EpicButton closeBtn, ArrowStyle arrowOrientation, LayoutStyle layoutStyle, LayoutParams layoutParams, CallFunctionOnClose callFunctionOnClose, NotificationCloseMode closeMode = NotificationCloseMode.Click, bool reparentFocusObject = true)
    {
        Open();

        _canvasGroupImageGradient.alpha = gradientAlpha;

        _tapAnywhereToClose = tapAnywhereToClose;

		// A notice replaced without Close gives its focus object back first, so no stale object or
		// parent is kept for this one.
		if (_rectTransformFocusObject != null && _rectTransformOriginalParent != null)
        {
			_rectTransformFocusObject.SetParent(_rectTransformOriginalParent, true);
        }
		_rectTransformFocusObject = null;
		_rectTransformOriginalParent = null;

		if (focusObject != null)
        {
			_rectTransformFocusObject = focusObject.GetComponent<RectTransform>();
            // When false, the focus object is only used to place the arrow. No parent is recorded,
            // so Close leaves the object where it is.
            if (reparentFocusObject)
            {
                _rectTransformOriginalParent = _rectTransformFocusObject.parent.gameObject.GetComponent<RectTransform>();
                _rectTransformFocusObject.SetParent(_rectTransformLoaderFocusObject, true);
            }
        }

        // NotificationCloseMode.None sets neither flag on closeBtn.
        if(closeBtn != null)
        {
            if(closeMode==NotificationCloseMode.Click)
            {
                closeBtn.closeTutorialOnClick = true;
            }
            else if(closeMode==NotificationCloseMode.PointerDown)
            {
                closeBtn.closeTutorialOnPointerDown = true;
            }
        }

		// Any arrow style other than None reads the focus object's position, so focusObject must
		// not be null.
		if (arrowOrientation != ArrowStyle.None)
        {
			panelArrow.SetActive(true);
			// Clears the rotation and flip left from the previous notice before placing the arrow.
			ResetArrow();
            _rectTransformPanelArrow.anchoredPosition = (Vector2)EpicUtils.ConvertWorldPositionToLocal_Rect(_rectTransformFocusObject.position, _rectTransformPanelArrow);

            switch (arrowOrientation)
            {
			case ArrowStyle.Above:
				_rectTransformPanelArrow.localScale = Vector3.one;
				_rectTransformPanelArrow.localEulerAngles = Vector3.zero;
                break;
            case ArrowStyle.Below:
                // Below mirrors the arrow vertically. Left and Right rotate it 90° one way or the
                // other around z.
                _rectTransformPanelArrow.localScale = new Vector3(1f, -1f, 1f);
				_rectTransformPanelArrow.localEulerAngles = Vector3.zero;
                break;
            case ArrowStyle.Left:
				_rectTransformPanelArrow.localScale = Vector3.one;
				_rectTransformPanelArrow.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case ArrowStyle.Right:
				_rectTransformPanelArrow.localScale = Vector3.one;
				_rectTransformPanelArrow.localEulerAngles = new Vector3(0, 0, -90);
                break;
            }    
        }
        else
        {
            panelArrow.SetActive(false);
        }

        // In both branches every layout is hidden. With None, _activeLayout stays null, so
        // ClickClose ignores taps.
        if(layoutStyle == LayoutStyle.None)
        {
            HideAllLayouts();
        }
        else
        {
            HideAllLayouts();
            
            var layoutObject = GetLayoutObject(layoutStyle);
            layoutObject.SetActive(true);

            _activeLayout = layoutObject.GetComponent<Layout>();
            _activeLayout.SetupLayoutParams(layoutParams);
        }

        // Set last. A callback stored by an earlier notice that was never closed is dropped
        // without being called.
        _callFunctionOnClose = callFunctionOnClose;
    }

    private void HideAllLayouts()
    {
        foreach(var layout in layoutList)
        {
            layout.SetActive(false);
        }

        _activeLayout = null;
    }

    /// <summary>
    /// Only valid for values other than None. A -1 index would throw ArgumentOutOfRangeException.
    /// </summary>
    private GameObject GetLayoutObject(LayoutStyle layoutStyle)
    {
        return layoutList[(int)layoutStyle];
    }

	private void ResetArrow()
	{
		_rectTransformPanelArrow.anchoredPosition = Vector2.zero;
		_rectTransformPanelArrow.localEulerAngles = Vector3.zero;
		_rectTransformPanelArrow.localScale = Vector3.one;
	}
	
	/// <summary>
	/// The disabler's click handler. It closes only if a layout is active, that layout does not set
	/// blockClicks, and tap-anywhere is enabled. The sound plays only when it closes.
	/// </summary>
	public void ClickClose(EpicButton btn)
	{
        if(_activeLayout == null) return;
        if(_activeLayout.blockClicks) return;

		if (!_tapAnywhereToClose)
		{
			return;
		}

		AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);
		Close();
	}
}
