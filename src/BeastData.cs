/*
 * Holds one beast's fixed catalogue details alongside its progress stats, and raises static
 * no-argument events whenever a progress value is assigned. Each subclass fills in name,
 * description, avatarLink, default unlock state and price inside InitProperties, which the base
 * constructor calls, so these values exist as soon as the object is built. Every progress setter
 * stores the value first and only then raises its event, so handlers already see the new value.
 * The events are static and shared by all beasts, so a handler learns only that some beast
 * changed, not which one.
 */
using UnityEngine;

public abstract class BeastData
{
    // Perform any operations that need to be performed for all beasts at launch
    protected abstract void InitProperties();
    /// <summary>
    /// Never assigned in the shown code, so it stays null until something outside sets it.
    /// </summary>
    public GameObject beastObject; 
    // Events
    public delegate void BeastDataUpdateEvent();
    /// <summary>
    /// Static fields, so a single subscriber list serves every BeastData instance at once.
    /// </summary>
    public static BeastDataUpdateEvent onHighScoreUpdate;
    public static BeastDataUpdateEvent onWinUpdate;
    public static BeastDataUpdateEvent onBestComboUpdate;
    public static BeastDataUpdateEvent onBestWaveUpdate;
    public static BeastDataUpdateEvent onEnemiesKilledUpdate;
    public delegate void BeastUnlockEvent();
    public static BeastUnlockEvent onBeastUnlock;
    public delegate void DifficultyCompleteEvent();
    public static DifficultyCompleteEvent onDifficultyComplete;

    // Constructor
    protected BeastData()
    {
        // Set properties when the BeastData object is constructed, which should be at program launch
        InitProperties();
    }

    // Getters / Setters
    private string _beastName = "Placeholder";
    public string beastName
    {
        get { return _beastName; }
        protected set { _beastName = value; }
    }

    private string _description = "Placeholder";
    public string description
    {
        get { return _description; }
        protected set { _description = value; }
    }

    private string _avatarLink = "Placeholder";
    public string avatarLink
    {
        get { return _avatarLink; }
        protected set { _avatarLink = value; }
    }

    private bool _isUnlockedByDefault;  // Whether a beast is unlocked when the game is first downloaded
    public bool isUnlockedByDefault
    {
        get { return _isUnlockedByDefault; }
        protected set { _isUnlockedByDefault = value; }
    }

    private bool _isUnlocked;
    public bool isUnlocked
    {
        get { return _isUnlocked; }
        // Raises onBeastUnlock on every assignment, including setting false or setting the value
        // it already holds.
        set
        {
            _isUnlocked = value;
            if (onBeastUnlock != null)
                onBeastUnlock();
        }
    }

    private int _price = 10000;  // Need set anyway so set it to unaffordable by default
    public int price
    {
        get { return _price; }
        protected set { _price = value; }
    }

    private int _highScore;
    public int highScore
    {
        get { return _highScore; }
        // Stores the value without comparing it to the old score, so callers must check that a new
        // score is higher before assigning it.
        set
        {
            _highScore = value;
            if (onHighScoreUpdate != null)
                onHighScoreUpdate();
        }
    }

    private int _wins;
    public int wins
    {
        get { return _wins; }
        set
        {
            _wins = value;
            if (onWinUpdate != null)
                onWinUpdate();
        }
    }

    private int _enemiesKilled;
    public int enemiesKilled
    {
        get { return _enemiesKilled; }
        set
        {
            _enemiesKilled = value;
            if (onEnemiesKilledUpdate != null)
                onEnemiesKilledUpdate();
        }
    }

    private int _bestCombo;
    public int bestCombo
    {
        get { return _bestCombo; }
        set
        {
            _bestCombo = value;
            if (onBestComboUpdate != null)
                onBestComboUpdate();
        }
    }

    private int _bestWave;
    public int bestWave
    {
        get { return _bestWave; }
        set
        {
            _bestWave = value;
            if (onBestWaveUpdate != null)
                onBestWaveUpdate();
        }
    }

    /// <summary>
    /// Starts at None, which difficultyUnlocked maps to Normal, so a fresh beast offers only
    /// Normal.
    /// </summary>
    private Constants.Difficulty _difficultyComplete = Constants.Difficulty.None;
    public Constants.Difficulty difficultyComplete
    {
        get { return _difficultyComplete; }
        set
        {
            _difficultyComplete = value;
            if (onDifficultyComplete != null)
                onDifficultyComplete();
        }
    }

    // Convenience getter that doesn't need to be set explicitly
    public Constants.Difficulty difficultyUnlocked
    {
        get
        {
            // Example: completing Normal unlocks Hard, and completing Hard goes straight to
            // Survival without Insane; Insane or Survival also give Survival, and any unlisted
            // value falls back to Normal.
            switch (difficultyComplete)
            {
                case Constants.Difficulty.Normal:
                    return Constants.Difficulty.Hard;
                case Constants.Difficulty.Hard:
                case Constants.Difficulty.Insane:
                case Constants.Difficulty.Survival:
                    return Constants.Difficulty.Survival;
                case Constants.Difficulty.None:
                default:
                    return Constants.Difficulty.Normal;
            }
        }
    }

    /// <summary>
    /// Each subclass returns a fixed enum entry, which links the data object to its BeastManager
    /// type.
    /// </summary>
    public abstract BeastManager.BeastType beastType { get; }
}
