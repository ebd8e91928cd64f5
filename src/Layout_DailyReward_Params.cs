/*
 * Title and details text for Layout_DailyReward; the screen offset keeps its zero default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_DailyReward_Params : LayoutParams
{
    public string title;
    public string details;
    
    public Layout_DailyReward_Params(string title, string details)
    {
        this.title = title;
        this.details = details;
    }
}
