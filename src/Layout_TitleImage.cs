/*
 * Popup with a title and an optional image, closed through NotificationUIManager.ClickClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

public class Layout_TitleImage : Layout
{
    public Image image;
    public TextMeshProUGUI textTitle;
    public EpicButton btnClose;

    protected override void Awake()
    {
        base.Awake();

        btnClose.onClick += ClickClose;
    }
    
    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
            
        Layout_TitleImage_Params parameters = (Layout_TitleImage_Params)layoutParams;
        
        textTitle.text = parameters.title;

        // A null sprite hides the image; otherwise the image is shown again, since an earlier
        // setup without a sprite may have hidden it.
        if (parameters.sprite == null)
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            image.gameObject.SetActive(true);
            image.sprite = parameters.sprite;
        }
    }

    private void ClickClose(EpicButton btn)
    {
        NotificationUIManager.instance.ClickClose(btn);
    }
}
