/*
 * Title and details for Layout_PlinkSad; the screen offset stays at zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_PlinkSad_Params : LayoutParams
{
    public string title;
    public string details;
    
    public Layout_PlinkSad_Params(string titleParam, string detailsParam)
    {
		title = titleParam;
		details = detailsParam;
    }
}
