/*
 * Base for layout settings; the protected constructor and setter let only subclasses create it or
 * change the screen offset, which defaults to zero.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class LayoutParams
{
    private Vector2 _offsetPercentOfScreen = Vector2.zero;
    public Vector2 offsetPercentOfScreen
    {
        get { return _offsetPercentOfScreen; }
        protected set { _offsetPercentOfScreen = value; }
    }

    protected LayoutParams()
    {
    }
}
