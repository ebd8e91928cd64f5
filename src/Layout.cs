/*
 * Base for popup layouts: subclasses wire their buttons in Awake and fill themselves from a
 * matching LayoutParams subclass.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Layout : MonoBehaviour
{
    private bool _blockClicks;
    public bool blockClicks
    {
        get { return _blockClicks; }
        protected set { _blockClicks = value; }
    }

    protected virtual void Awake() {}

    protected virtual void Start() {}

    public virtual void SetupLayoutParams(LayoutParams layoutParams)
    {
        // The offset is a fraction of the screen in pixels: (0.1, -0.2) on a 1080 by 1920 screen
        // gives (108, -384).
        GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width * layoutParams.offsetPercentOfScreen.x, Screen.height * layoutParams.offsetPercentOfScreen.y);
    }
}
