/*
 * Title and sprite for Layout_TitleImage; a null sprite hides its image.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_TitleImage_Params : LayoutParams
{
    public string title;
    public Sprite sprite;
    
    public Layout_TitleImage_Params(string titleParam, Sprite spriteParam)
    {
        title = titleParam;
        sprite = spriteParam;
    }
}
