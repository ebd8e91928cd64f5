using UnityEngine;

/// <summary>
/// What PopupUIManager.CreatePopup needs to build one popup: which prefab and loader, the message,
/// where it shows, how big, and how long it stays.
/// </summary>
public class PopupParams
{
    public enum PopupType
    {
        Scrap,
        LargeScrap,
        Text,
        TextOnBackground,
        Damage,
        Critical,
        Rampage,
        ScrapBonus,
        PauseCountdown,
        TextYellow
    }

    public enum PopupLoader
    {
        Normal,
        High
    }

    public PopupType popupType;
    public PopupLoader popupLoader = PopupLoader.Normal;
    public string msg;
    public Vector3 worldPosition;
    public float percentOfScreenWidth;
    public float percentOfScreenHeight;
    public float durationSeconds;
    public bool fadeOut;
    public float fadeOutDuration;
    /// <summary>
    /// Times the popup in real time, for popups shown while the game is paused.
    /// </summary>
    public bool useRealTime;
}
