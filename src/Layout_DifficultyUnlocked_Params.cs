/*
 * Icon, title and details for Layout_DifficultyUnlocked, with the screen offset left at zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_DifficultyUnlocked_Params : LayoutParams {
    public Sprite spriteIcon;
    public string title;
    public string details;

    public Layout_DifficultyUnlocked_Params(Sprite spriteIconParam, string titleParam, string detailsParam)
    {
        spriteIcon = spriteIconParam;
        title = titleParam;
        details = detailsParam;
    }
}
