/*
 * Popup with a title, details and a close button that goes through
 * NotificationUIManager.ClickClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

public class Layout_PlinkSad : Layout {
	public EpicButton btnClose;
	public TextMeshProUGUI textDetails;
	public TextMeshProUGUI textTitle;
	
	protected override void Awake()
    {
        base.Awake();
        
        btnClose.onClick += ClickClose;
    }

    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
            
        // Requires Layout_PlinkSad_Params; any other type throws on the cast.
        Layout_PlinkSad_Params parameters = (Layout_PlinkSad_Params)layoutParams;
        
        textTitle.text = parameters.title;
        textDetails.text = parameters.details;
    }
    
    private void ClickClose(EpicButton btn)
    {
        NotificationUIManager.instance.ClickClose(btn);
    }

}
