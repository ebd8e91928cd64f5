/*
 * Popup announcing an unlocked difficulty, showing an icon, a title and details.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Layout_DifficultyUnlocked : Layout {
    public EpicButton btnClose;
    public UnityEngine.UI.Image imageIcon;
    public TextMeshProUGUI textDetails;
    public TextMeshProUGUI textTitle;

    protected override void Awake() {
        base.Awake();

        btnClose.onClick += ClickClose;
    }

    public override void SetupLayoutParams(LayoutParams layoutParams) {
        base.SetupLayoutParams(layoutParams);
        
        // Needs Layout_DifficultyUnlocked_Params; any other type throws on the cast.
        Layout_DifficultyUnlocked_Params parameters = (Layout_DifficultyUnlocked_Params)layoutParams;

        textTitle.text = parameters.title;
        textDetails.text = parameters.details;
        imageIcon.sprite = parameters.spriteIcon;
    }
    
    private void ClickClose(EpicButton btn) {
        // Closing goes through NotificationUIManager.ClickClose and passes the clicked button.
        NotificationUIManager.instance.ClickClose(btn);
    }
}
