/*
 * Daily reward popup showing a title and details, with one button that opens the currency shop and
 * one that only closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

public class Layout_DailyReward : Layout
{
    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textDetails;
    public EpicButton btnOpenShop;
    public EpicButton btnClose;

    protected override void Awake()
    {
        base.Awake();

        btnOpenShop.onClick += ClickOpenShop;
        btnClose.onClick += ClickClose;
    }
    
    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
            
        // The cast throws InvalidCastException for any other params type, so callers have to pass
        // Layout_DailyReward_Params.
        Layout_DailyReward_Params parameters = (Layout_DailyReward_Params)layoutParams;
    
        textTitle.text = parameters.title;
        textDetails.text = parameters.details;
    }

    private void ClickClose(EpicButton btn)
    {
        Close();
    }

    private void ClickOpenShop(EpicButton btn)
    {
        // The shop opens before the notification is closed.
        CurrencyShopUIManager.instance.Open();
        
        Close();
    }

    private void Close()
    {
        NotificationUIManager.instance.Close();
    }
}
