/*
 * Shows a lock icon and star images on an avatar button's status bar. Once linked, it listens to
 * the parent avatar's toggle event. The _locked flag set by ShowAsLocked and ShowAsUnlocked is
 * what the handler checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarStatusBar : MonoBehaviour {

    //UI Interface and links
    public GameObject imageLock;

    public GameObject imageStars0;
    public GameObject imageStars1;
    public GameObject imageStars2;
    public GameObject imageStars3;

    private EpicButtonAvatar _parentAvatar;
    private bool _locked;


    public void ShowAsLocked()
    {
        _locked = true;
        imageLock.SetActive(true);
        // imageStars0 is not touched here, so a locked bar keeps whatever state it had.
        imageStars1.SetActive(false);
        imageStars2.SetActive(false);
        imageStars3.SetActive(false);
    }

    public void ShowAsUnlocked()
    {
        _locked = false;
        // Star images hidden by ShowAsLocked are not shown again here.
        imageLock.SetActive(false);
    }

    public void LinkParentAvatar (EpicButtonAvatar btnParentAvatar)
    {
        _parentAvatar = btnParentAvatar;
        _parentAvatar.onToggleChange += HandleToggle_EpicButtonAvatar;
    }

    private void HandleToggle_EpicButtonAvatar (bool toggled)
    {
        if (_locked)
            return;
    }
}
