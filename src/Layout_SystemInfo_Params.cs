/*
 * Details text for Layout_SystemInfo, at the default zero screen offset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Layout_SystemInfo_Params : LayoutParams
{
    public string details;
    
    public Layout_SystemInfo_Params(string detailsParam)
    {
		details = detailsParam;
    }
}
