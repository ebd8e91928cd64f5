/*
 * Tracks the player's active challenges, advances their progress from gameplay events, and turns
 * progress into stars, ranks and titles. Awake builds a fixed challenge table and a title table,
 * then subscribes to static events on the game's managers, beast, enemies, serums and mutations.
 * The active list stays unset until the save-load event fills it from stored ids. Each event
 * handler filters the active list by the current run's difficulty, matches on behavior and passes
 * increments to UpdateChallengeProgress, which clamps progress and raises onChallengeProgressFull
 * once on completion. CompleteChallenge swaps a redeemed challenge for the next story entry or a
 * random pick, and wave, run and load boundaries reset unfinished single-wave and single-run
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    #region Constants

    public const int BioBits_To_Replace_Challenge = 100;
    public const int BioBits_Per_Rank_Up = 250;

    /// <summary>
    /// Groups ranks under one title, and also divides the rank in starsPerRank, so it sets both how
    /// long a title lasts and how fast the star cost climbs.
    /// </summary>
    private const int Ranks_Per_Title = 5;

    /// <summary>
    /// Chance, out of 100, of the Hard roll in GetNewRandomChallenge. That roll is tried only once
    /// Hard is unlocked, and only when the Insane roll is skipped or fails.
    /// </summary>
    private const int Percent_Chance_For_Hard_Challenge = 35;
    /// <summary>
    /// Chance, out of 100, of the first roll in GetNewRandomChallenge, made only when Insane is
    /// unlocked.
    /// </summary>
    private const int Percent_Chance_For_Insane_Challenge = 15;

	#endregion

	#region Variables

	// Its a singleton!
	private static ChallengeManager _instance;

    /// <summary>
    /// Every defined challenge, where each entry's list index must equal its id, because
    /// GetChallengeById indexes into it directly; InitializeChallenges replaces this empty list
    /// during Awake.
    /// </summary>
    private List<Challenge> _challengeLookup = new List<Challenge>();
    /// <summary>
    /// Title names, one per block of Ranks_Per_Title ranks, indexed by GetTitleByRank.
    /// </summary>
    private List<string> _titleLookup = new List<string>();

    #endregion

    #region Properties

    /// <summary>
    /// The challenges the player currently holds. Only the save-load handler sets it, so it is null
    /// until that event has run, and every handler and CompleteChallenge need it set. Its entries
    /// are the table objects themselves, so progress and difficulty written here also land in
    /// _challengeLookup.
    /// </summary>
    private List<Challenge> _currentChallenges { get; set; }
    /// <summary>
    /// Id of the latest story challenge handed out; while it is below 9, CompleteChallenge advances
    /// it by one and hands out that id instead of a random pick.
    /// </summary>
    public int newestChallengeId { get; set; }
    /// <summary>
    /// Stars collected toward the next rank; IncreaseStars brings it back below starsPerRank when a
    /// rank is gained.
    /// </summary>
    public int challengeStars { get; set; }
    /// <summary>
    /// Current rank; it decides which challenges can be drawn, how many stars the next rank costs
    /// and which title is shown.
    /// </summary>
    public int challengeRank { get; set; }

    // Accessors for the better readability
    public string activeTitle
    {
        // Recomputed from challengeRank on every read, so it changes as soon as the rank does.
        get { return GetTitleByRank(challengeRank); }
    }
    public int starsPerRank
    {
        get
        {
            // Star cost rises by one every Ranks_Per_Title ranks: ranks 1 to 5 give 2 + 1 = 3,
            // ranks 6 to 10 give 4, ranks 21 to 25 give 7. Rank 0 gives 2, which the clamp below
            // lifts to 3.
            int starsPerRank = (2 + Mathf.CeilToInt((float)challengeRank / Ranks_Per_Title));
            // Caps the cost at 7, so rank 26 (2 + 6 = 8) and every rank after it also cost 7
            // stars.
            starsPerRank = Mathf.Clamp(starsPerRank, 3, 7);
            return starsPerRank;
        }
    }

    // Get for singleton
    public static ChallengeManager instance
    {
        // Returns whichever instance ran Awake last; it is null before any Awake.
        get { return _instance; }
    }

    #endregion

    #region Events

    /// <summary>
    /// Signature for listeners told that a challenge has just reached its required count.
    /// </summary>
    public delegate void ChallengeCompleteEvent(Challenge challenge);

    /// <summary>
    /// Static, so listeners subscribe without a reference to the instance. UpdateChallengeProgress
    /// raises it only on the update that crosses the required count, and does so before the new
    /// progress is stored.
    /// </summary>
    public static ChallengeCompleteEvent onChallengeProgressFull;

    #endregion

    #region Event Handling

    void Awake()
    {
        // The last ChallengeManager to wake replaces any earlier one as the singleton.
        _instance = this;

        // Initialize our challenges and challenge titles
        InitializeChallenges();
        // InitializeTitles is public; calling it again replaces the title list outright.
        InitializeTitles();

        // Game over only resets unfinished single-run and single-wave progress; Escape progress
        // comes through CheckForChallengesCompletedBeforeGameOver instead.
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;
        // The load event is what fills _currentChallenges, rank and stars, so handlers that read
        // _currentChallenges depend on it having fired first.
        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
        // End-of-wave checks, the per-wave reset and the save are all driven from this event.
        WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
        // Wave start drives ReachWave and EscapeAttempts.
        WaveManager.onWaveStart += HandleEvent_WaveStart;
        Serum.onSerumUse += HandleEvent_SerumUse;
        Beast.onBeastPower += HandleEvent_BeastPower;
        Beast.onComboChange += HandleEvent_ComboChange;
        Beast.onHealthChange += HandleEvent_Beast_HealthChange;
        Beast.onHealthIncrease += HandleEvent_Beast_HealthIncrease;
        Beast.onRampageEnd += HandleEvent_Beast_RampageEnd;
        Beast.onScrapChange += HandleEvent_Beast_ScrapChange;
        // Each remaining subscription feeds one or a few challenge behaviors through the switch in
        // its handler; the static events hold a reference to this object.
        Enemy.onDeath += HandleEvent_EnemyDeath;
        Enemy.onCrit += HandleEvent_Enemy_Crit;
        Enemy.onTakeDamage += HandleEvent_Enemy_TakeDamage;
        Enemy.onAddStatusEffect += HandleEvent_Enemy_AddStatusEffect;
        Mutation.onMutationSelect += HandleEvent_MutationSelect;
        GizmoLightning.onLightningHit += HandleEvent_LightningHit;
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Builds the full challenge table. Ids 0 to 9 form the story sequence that CompleteChallenge
    /// hands out in order, and every entry, story ones included, can later be drawn at random. Each
    /// entry's behaviorValue means different things by behavior, as read by the handlers: an enemy
    /// type, combo count, wave number, damage or scrap threshold, kill count, max health, serum id
    /// or status effect.
    /// </summary>
    private void InitializeChallenges()
    {
        // A new challenge must take the next id in sequence, since ids double as list indexes.
        _challengeLookup = new List<Challenge>
        {
            // Old challenges
            new Challenge(0, Challenge.Category.Destroy, Challenge.Behavior.DestroyAnyEnemy, 0, 1, 300, 1, false, false, Constants.Difficulty.None),
            new Challenge(1, Challenge.Category.Technical, Challenge.Behavior.UseBeastPower, 0, 1, 5, 1, false, false, Constants.Difficulty.None),
            new Challenge(2, Challenge.Category.Progress, Challenge.Behavior.EscapeAttempts, 0, 1, 3, 1, false, false, Constants.Difficulty.None),
            new Challenge(3, Challenge.Category.Progress, Challenge.Behavior.TotalScrap, 0, 1, 4000, 1, false, false, Constants.Difficulty.None),
            new Challenge(4, Challenge.Category.Destroy, Challenge.Behavior.DestroySpecificEnemy, 7, 1, 10, 1, false, false, Constants.Difficulty.None),
            new Challenge(5, Challenge.Category.Technical, Challenge.Behavior.Combo, 20, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(6, Challenge.Category.Mutation, Challenge.Behavior.UpgradedMutation, 0, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(7, Challenge.Category.Progress, Challenge.Behavior.ReachWave, 4, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(8, Challenge.Category.Tutorial, Challenge.Behavior.UseSerum, 0, 1, 3, 1, false, false, Constants.Difficulty.None),
            new Challenge(9, Challenge.Category.Progress, Challenge.Behavior.Escape, 0, 2, 1, 0, false, false, Constants.Difficulty.Normal),
            // New challenges
            new Challenge(10, Challenge.Category.Enemy, Challenge.Behavior.HitBombs, 0, 1, 5, 1, false, false, Constants.Difficulty.None),
            new Challenge(11, Challenge.Category.Stats, Challenge.Behavior.GainHealth, 0, 1, 15, 1, false, false, Constants.Difficulty.None),
            new Challenge(12, Challenge.Category.Stats, Challenge.Behavior.GainHealth, 0, 2, 10, 6, true, false, Constants.Difficulty.None),
            new Challenge(13, Challenge.Category.Stats, Challenge.Behavior.GainHealth, 0, 2, 30, 11, false, false, Constants.Difficulty.None),
            new Challenge(14, Challenge.Category.Destroy, Challenge.Behavior.DamageSingleHit, 450, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(15, Challenge.Category.Destroy, Challenge.Behavior.DamageSingleHit, 500, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(16, Challenge.Category.Destroy, Challenge.Behavior.DamageSingleHit, 600, 3, 1, 11, false, false, Constants.Difficulty.None),
            new Challenge(17, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 18, 1, 10, 1, false, false, Constants.Difficulty.None),
            new Challenge(18, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 18, 2, 10, 6, true, false, Constants.Difficulty.None),
            new Challenge(19, Challenge.Category.Mutation, Challenge.Behavior.LightningHits, 0, 2, 20, 6, false, false, Constants.Difficulty.None),
            new Challenge(20, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 18, 2, 25, 6, false, false, Constants.Difficulty.None),
            new Challenge(21, Challenge.Category.Destroy, Challenge.Behavior.DamageTotal, 0, 1, 20000, 1, false, false, Constants.Difficulty.None),
            new Challenge(22, Challenge.Category.Destroy, Challenge.Behavior.DamageTotal, 0, 2, 50000, 6, true, false, Constants.Difficulty.None),
            new Challenge(23, Challenge.Category.Destroy, Challenge.Behavior.DamageTotal, 0, 2, 100000, 6, false, false, Constants.Difficulty.None),
            new Challenge(24, Challenge.Category.Destroy, Challenge.Behavior.DamageTotal, 0, 3, 100000, 11, true, false, Constants.Difficulty.Hard),
            new Challenge(25, Challenge.Category.Destroy, Challenge.Behavior.DamageTotal, 0, 3, 20000, 11, false, true, Constants.Difficulty.None),
            new Challenge(26, Challenge.Category.Stats, Challenge.Behavior.StatMaxHealth, 6, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(27, Challenge.Category.Stats, Challenge.Behavior.CriticalHits, 0, 2, 25, 6, true, false, Constants.Difficulty.None),
            new Challenge(28, Challenge.Category.Stats, Challenge.Behavior.CriticalHits, 0, 2, 50, 6, false, false, Constants.Difficulty.None),
            new Challenge(29, Challenge.Category.Destroy, Challenge.Behavior.DestroyAnyEnemy, 0, 2, 750, 6, false, false, Constants.Difficulty.None),
            new Challenge(30, Challenge.Category.Destroy, Challenge.Behavior.DestroyAnyEnemy, 0, 3, 2000, 11, false, false, Constants.Difficulty.None),
            new Challenge(31, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 21, 1, 10, 1, false, false, Constants.Difficulty.None),
            new Challenge(32, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 25, 2, 10, 6, false, false, Constants.Difficulty.Hard),
            new Challenge(33, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 26, 2, 2, 16, false, false, Constants.Difficulty.Insane),
            new Challenge(34, Challenge.Category.Technical, Challenge.Behavior.Rampage, 5, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(35, Challenge.Category.Technical, Challenge.Behavior.Rampage, 8, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(36, Challenge.Category.Technical, Challenge.Behavior.Rampage, 5, 3, 5, 11, true, false, Constants.Difficulty.None),
            new Challenge(37, Challenge.Category.Technical, Challenge.Behavior.UseBeastPower, 0, 2, 4, 6, false, true, Constants.Difficulty.None),
            new Challenge(38, Challenge.Category.Technical, Challenge.Behavior.UseBeastPower, 0, 2, 25, 6, false, false, Constants.Difficulty.None),
            new Challenge(39, Challenge.Category.Progress, Challenge.Behavior.TotalScrap, 0, 2, 40000, 6, false, false, Constants.Difficulty.None),
            new Challenge(40, Challenge.Category.Progress, Challenge.Behavior.TotalScrap, 0, 2, 30000, 11, true, false, Constants.Difficulty.Hard),
            new Challenge(41, Challenge.Category.Progress, Challenge.Behavior.TotalScrap, 0, 3, 150000, 11, false, false, Constants.Difficulty.None),
            new Challenge(42, Challenge.Category.Progress, Challenge.Behavior.TotalScrap, 0, 3, 50000, 16, true, false, Constants.Difficulty.Hard),
            new Challenge(43, Challenge.Category.Progress, Challenge.Behavior.ReachWave, 8, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(44, Challenge.Category.Progress, Challenge.Behavior.ReachWave, 6, 2, 3, 6, false, false, Constants.Difficulty.None),
            new Challenge(45, Challenge.Category.Tutorial, Challenge.Behavior.UseSerum, 0, 2, 8, 6, false, false, Constants.Difficulty.None),
            new Challenge(46, Challenge.Category.Tutorial, Challenge.Behavior.UseSerum, 0, 2, 5, 6, true, false, Constants.Difficulty.None),
            new Challenge(47, Challenge.Category.Tutorial, Challenge.Behavior.UseSerum, 0, 1, 3, 0, false, true, Constants.Difficulty.None),
            new Challenge(48, Challenge.Category.Progress, Challenge.Behavior.Escape, 0, 2, 1, 11, false, false, Constants.Difficulty.Hard),
            new Challenge(49, Challenge.Category.Progress, Challenge.Behavior.Escape, 0, 3, 2, 11, false, false, Constants.Difficulty.Normal),
            new Challenge(50, Challenge.Category.Progress, Challenge.Behavior.Escape, 0, 3, 2, 16, false, false, Constants.Difficulty.Hard),
            new Challenge(51, Challenge.Category.Technical, Challenge.Behavior.Combo, 30, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(52, Challenge.Category.Technical, Challenge.Behavior.Combo, 45, 3, 1, 11, false, false, Constants.Difficulty.None),
            new Challenge(53, Challenge.Category.Technical, Challenge.Behavior.Combo, 25, 2, 3, 6, false, false, Constants.Difficulty.None),
            new Challenge(54, Challenge.Category.Technical, Challenge.Behavior.Combo, 25, 3, 3, 11, true, false, Constants.Difficulty.None),
            new Challenge(55, Challenge.Category.Mutation, Challenge.Behavior.UpgradedMutation, 0, 2, 5, 11, false, false, Constants.Difficulty.None),
            new Challenge(56, Challenge.Category.Mutation, Challenge.Behavior.MaxedMutation, 0, 3, 1, 21, false, false, Constants.Difficulty.None),
            new Challenge(57, Challenge.Category.Mutation, Challenge.Behavior.ApplyStatusEffect, 2, 1, 10, 6, false, false, Constants.Difficulty.None),
            new Challenge(58, Challenge.Category.Tutorial, Challenge.Behavior.UseSpecificSerum, 1, 2, 5, 6, true, false, Constants.Difficulty.None),
            new Challenge(59, Challenge.Category.Tutorial, Challenge.Behavior.UseSpecificSerum, 2, 2, 5, 6, true, false, Constants.Difficulty.None),
            new Challenge(60, Challenge.Category.Mutation, Challenge.Behavior.FlyMutation, 0, 2, 2, 6, true, false, Constants.Difficulty.None),
            new Challenge(61, Challenge.Category.Technical, Challenge.Behavior.FullCombo, 0, 2, 1, 11, false, false, Constants.Difficulty.Normal),
            new Challenge(62, Challenge.Category.Technical, Challenge.Behavior.FullCombo, 0, 3, 2, 16, false, false, Constants.Difficulty.Normal),
            new Challenge(63, Challenge.Category.Technical, Challenge.Behavior.FullCombo, 0, 3, 1, 16, false, false, Constants.Difficulty.Hard),
            new Challenge(64, Challenge.Category.Technical, Challenge.Behavior.WaveNoPower, 0, 1, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(65, Challenge.Category.Technical, Challenge.Behavior.WaveNoPower, 0, 2, 2, 6, true, false, Constants.Difficulty.None),
            new Challenge(66, Challenge.Category.Technical, Challenge.Behavior.WaveNoPower, 0, 2, 3, 6, false, false, Constants.Difficulty.None),
            new Challenge(67, Challenge.Category.Technical, Challenge.Behavior.WaveLowCombo, 5, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(68, Challenge.Category.Technical, Challenge.Behavior.WaveLowCombo, 5, 3, 2, 11, true, false, Constants.Difficulty.Normal),
            new Challenge(69, Challenge.Category.Technical, Challenge.Behavior.WaveNoDamage, 0, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(70, Challenge.Category.Technical, Challenge.Behavior.WaveNoDamage, 0, 2, 5, 6, false, false, Constants.Difficulty.None),
            new Challenge(71, Challenge.Category.Technical, Challenge.Behavior.WaveNoDamage, 0, 3, 3, 11, true, false, Constants.Difficulty.None),
            new Challenge(72, Challenge.Category.Stats, Challenge.Behavior.StatMaxHealth, 8, 2, 1, 6, false, false, Constants.Difficulty.None),
            new Challenge(73, Challenge.Category.Enemy, Challenge.Behavior.ScrapSingleEnemy, 60, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(74, Challenge.Category.Enemy, Challenge.Behavior.ScrapSingleEnemy, 60, 2, 10, 6, false, false, Constants.Difficulty.None),
            new Challenge(75, Challenge.Category.Stats, Challenge.Behavior.CriticalHits, 0, 1, 10, 1, false, false, Constants.Difficulty.None),
            new Challenge(76, Challenge.Category.Stats, Challenge.Behavior.GainHealth, 0, 1, 6, 0, true, false, Constants.Difficulty.None),
            new Challenge(77, Challenge.Category.Technical, Challenge.Behavior.UseBeastPower, 0, 1, 10, 0, true, false, Constants.Difficulty.None),
            new Challenge(78, Challenge.Category.Progress, Challenge.Behavior.ReachWave, 6, 1, 1, 1, false, false, Constants.Difficulty.None),
            new Challenge(79, Challenge.Category.Progress, Challenge.Behavior.Escape, 0, 3, 1, 26, false, false, Constants.Difficulty.Insane),
            new Challenge(80, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 5, 1, 75, 1, false, false, Constants.Difficulty.None),
            new Challenge(81, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 11, 1, 10, 11, false, false, Constants.Difficulty.Hard),
            new Challenge(82, Challenge.Category.Enemy, Challenge.Behavior.DestroySpecificEnemy, 14, 1, 10, 11, false, false, Constants.Difficulty.Hard),
        };
        
        // Checks the id-equals-index rule that GetChallengeById relies on. It logs only the first
        // mismatch and stops, so one inserted or removed entry reports once even though every
        // later entry is shifted.
        for (int i = 0; i < _challengeLookup.Count; i++)
        {
            if(i != _challengeLookup[i].id)
            {
                Debug.LogError("Error in challenge initialization! Challenge " + _challengeLookup[i].id + " at incorrect index: " + i + "!");
                break;
            }
        }
    }
    /// <summary>
    /// Looks a challenge up by using its id as an index. Ids outside 0 to Count - 1 log a warning
    /// and give null. The result is the shared table entry, not a copy.
    /// </summary>
    public Challenge GetChallengeById(int challengeId)
    {
        if(challengeId >= _challengeLookup.Count || challengeId < 0)
        {
            Debug.LogWarning("Attempting to find challenge outside valid range: " + challengeId);
            return null;
        }

        return _challengeLookup[challengeId];
    }
    /// <summary>
    /// Returns the live list rather than a copy, so callers' changes affect what the handlers see.
    /// </summary>
    public List<Challenge> GetActiveChallenges()
    {
        return _currentChallenges;
    }
    /// <summary>
    /// Progress is clamped to requiredCount, so reaching it means being equal to it. This reports
    /// whether at least one held challenge is ready to redeem.
    /// </summary>
    public bool AreAnyChallengesComplete()
    {
        foreach (Challenge challenge in _currentChallenges)
        {
            if (challenge.progress >= challenge.requiredCount)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Redeems a challenge and puts its replacement in the same slot. The challenge must be in
    /// _currentChallenges: FindIndex gives -1 otherwise, and the indexer then throws.
    /// </summary>
    public void CompleteChallenge(Challenge challenge)
    {
        // Redeem the challenge and generate a new one
        int completedIndex = _currentChallenges.FindIndex(x => x.id == challenge.id);
        
        // Progress is cleared on the shared table entry, so the challenge starts from zero if it
        // is handed out again later.
        challenge.progress = 0;

        // Story challenges come strictly in order: with newestChallengeId at 5, it becomes 6 and
        // challenge 6 takes the slot. Once challenge 9 has been handed out, every later
        // replacement is random.
        if (newestChallengeId < 9)
        {
            // Give them the next story challenge
            newestChallengeId++;
            _currentChallenges[completedIndex] = GetChallengeById(newestChallengeId);
        }
        else
        {
            // Get a new challenge to replace the completed one with
            _currentChallenges[completedIndex] = GetNewRandomChallenge();
        }
    }
    /// <summary>
    /// Draws a replacement from the whole table. The completed challenge is still in the active
    /// list while this runs, because the slot is assigned only after the call returns. Its behavior
    /// is therefore filtered out along with those of every other held challenge.
    /// </summary>
    private Challenge GetNewRandomChallenge()
    {
        // A challenge can be added more than once here, once for each held challenge that shares
        // its behavior.
        List<Challenge> excludedChallenges = new List<Challenge>();

        // Go over all challenges and exclude unsuitable ones
        for (int ci = 0; ci < _challengeLookup.Count; ci++)
        {
            // A challenge becomes drawable only once challengeRank reaches its required rank: at
            // rank 5, an entry needing rank 6 is excluded.
            if(_challengeLookup[ci].requiredRank > challengeRank)
            {
                // Exclude challenges requiring a higher rank
                excludedChallenges.Add(_challengeLookup[ci]);
            }
            else
            {
                // Go over all current challenges
                for (int cci = 0; cci < _currentChallenges.Count; cci++)
                {
                    // Don't allow duplicate challenge behaviors
                    if (_currentChallenges[cci].behavior == _challengeLookup[ci].behavior)
                    {
                        excludedChallenges.Add(_challengeLookup[ci]);
                    }
                }
            }
        }

        // Get a random challenge that isn't excluded
        Challenge newChallenge = EpicRandom.GetRandomElementOfList(_challengeLookup, excludedChallenges);

        // If this challenge has no default difficulty, give it a random one
        if (newChallenge.lowestDifficulty == Constants.Difficulty.None)
        {
            // Random difficulty is limited to what the player has unlocked. Challenges that carry
            // their own lowest difficulty are left untouched by this block.
            Constants.Difficulty highestDifficulty = BeastDataManager.instance.GetHighestDifficultyUnlocked();

            // The Insane roll comes first and gets its own 15% chance. If it fails, Hard gets a
            // separate 35% roll. If both fail, it needs no difficulty, whatever an earlier draw
            // set.
            if (highestDifficulty >= Constants.Difficulty.Insane
                && EpicRandom.Range(1, 100) <= Percent_Chance_For_Insane_Challenge)
            {
                newChallenge.difficultyRequired = Constants.Difficulty.Insane;
            }
            else if (highestDifficulty >= Constants.Difficulty.Hard
                && EpicRandom.Range(1, 100) <= Percent_Chance_For_Hard_Challenge)
            {
                newChallenge.difficultyRequired = Constants.Difficulty.Hard;
            }
            else
            {
                newChallenge.difficultyRequired = Constants.Difficulty.None;
            }
        }

        // The returned object is the table entry itself, so the difficulty set above is what
        // GetValidActiveChallenges later compares against the run's difficulty.
        return newChallenge;
    }
    /// <summary>
    /// Joins the title for the rank's block with a numeral that counts down within the block: rank
    /// 1 gives Protoplasm V, rank 5 Protoplasm I, rank 6 Mitochondria V.
    /// </summary>
    public string GetTitleByRank(int rank)
    {
        // Ranks 1 to 5 map to index 0 and 6 to 10 to index 1. The clamp keeps rank 0 or below, and
        // ranks past the last block, on valid indexes.
        int titleIndex = Mathf.FloorToInt((float)(rank - 1) / Ranks_Per_Title);
        titleIndex = Mathf.Clamp(titleIndex, 0, _titleLookup.Count - 1);

        List<string> romanNumerals = new List<string>() { string.Empty, "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };
        // Gives 5 for the first rank of a block and 1 for the last. For rank 0, the C# remainder
        // of -1 by 5 is -1, so this gives 6 and the numeral VI.
        int numeralIndex = Ranks_Per_Title - ((rank - 1) % Ranks_Per_Title);

        // With the 80 titles listed, this holds from rank 400 on. Ranks 396 to 399 still count
        // down from V to II, while rank 400 and above all show the last title with I.
        if (titleIndex >= _titleLookup.Count - 1 && rank >= _titleLookup.Count * Ranks_Per_Title)
        {
            numeralIndex = 1;
        }

        return _titleLookup[titleIndex] + " " + romanNumerals[numeralIndex];
    }
    /// <summary>
    /// Adds to a challenge's progress and clamps the result to 0 through requiredCount. With
    /// requiredCount 10 and progress 8, adding 5 raises the event and stores 10; a negative
    /// increase would bottom out at 0.
    /// </summary>
    public void UpdateChallengeProgress(Challenge challenge, int progressIncrease)
    {
        // Don't track challenges if tutorial mode isn't complete
        if (PlayerManager.instance.completedRuns == 0)
        {
            // Nothing is tracked until the player has finished at least one run; increases made
            // before then are dropped, not deferred.
            return;
        }
        
        // If this update is completing the challenge, alert listeners
        if (challenge.progress < challenge.requiredCount
            && challenge.progress + progressIncrease >= challenge.requiredCount)
        {
            // Fires only on the crossing update, because progress already at requiredCount fails
            // the first test and later increments raise nothing. Listeners run before the clamp
            // below, so they still read the old progress.
            if(onChallengeProgressFull != null)
            {
                onChallengeProgressFull(challenge);
            }
        }

        challenge.progress = Mathf.Clamp(challenge.progress + progressIncrease, 0, challenge.requiredCount);
    }

    /// <summary>
    /// Clears unfinished single-wave challenges. Ones already at requiredCount keep their progress,
    /// so they stay redeemable.
    /// </summary>
    private void ResetSingleWaveChallenges()
    {
        // Reset single wave challneges
        for (int ci = 0; ci < _currentChallenges.Count; ci++)
        {
            Challenge challenge = _currentChallenges[ci];

            // Reset progress of unfinished challenges
            if(challenge.inSingleWave && challenge.progress < challenge.requiredCount)
            {
                challenge.progress = 0;
            }
        }
    }
    /// <summary>
    /// Does the same for single-run challenges: only unfinished ones are cleared.
    /// </summary>
    private void ResetSingleRunChallenges()
    {
        // Reset single run challneges
        for (int ci = 0; ci < _currentChallenges.Count; ci++)
        {
            Challenge challenge = _currentChallenges[ci];

            // Reset progress of unfinished challenges
            if(challenge.inSingleRun && challenge.progress < challenge.requiredCount)
            {
                challenge.progress = 0;
            }
        }
    }

    /// <summary>
    /// Adds stars and gains at most one rank per call, reading the cost before the rank rises. At
    /// rank 5 with 2 stars, adding 2 gives 4, which is at least 3, so 1 star remains and rank
    /// becomes 6, whose cost is 4. Adding 7 from 0 at rank 5 also ends at 1 star and rank 6,
    /// because the modulo drops whole extra ranks.
    /// </summary>
    public void IncreaseStars(int starIncrease)
    {
        challengeStars += starIncrease;

        if (challengeStars >= starsPerRank)
        {
            challengeStars = challengeStars % starsPerRank;
            challengeRank++;
        }
    }

    /// <summary>
    /// A challenge counts only in runs at or above its required difficulty, compared by the enum's
    /// underlying order.
    /// </summary>
    private bool ChallengeMatchesDifficulty(Challenge challenge)
    {
        return challenge.difficultyRequired <= GameManager.instance.currentDifficulty;
    }

    /// <summary>
    /// Rebuilds the active list from stored ids, then restores difficulty and progress from arrays
    /// read by the same position. The three stored arrays must therefore line up, and every id must
    /// be valid.
    /// </summary>
    private void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        // Each id resolves to the shared table entry, so the restored values below are written
        // onto the table.
        _currentChallenges = new List<Challenge>(saveBlob.currentChallengeIds.Select(GetChallengeById));
        newestChallengeId = saveBlob.newChallengeId;
        challengeRank = saveBlob.challengeRank;
        challengeStars = saveBlob.challengeStars;

        for (int ci = 0; ci < _currentChallenges.Count; ci++)
        {
            Challenge currentChallenge = _currentChallenges[ci];
            currentChallenge.difficultyRequired = (Constants.Difficulty)saveBlob.challengeDifficulties[ci];
            currentChallenge.progress = saveBlob.challengesProgress[ci];
        }

        // After a load, unfinished single-run and single-wave progress starts from zero, while
        // finished challenges keep theirs.
        ResetSingleRunChallenges();
        ResetSingleWaveChallenges();

        // Tells SaveManager that this listener has finished applying the data.
        SaveManager.instance.LoadOk();
    }
    /// <summary>
    /// Checks beast state for the wave just cleared, then clears unfinished single-wave progress
    /// and saves. The checks must come first: a challenge completed here reaches requiredCount and
    /// so survives the reset.
    /// </summary>
    private void HandleEvent_WaveManager_LastEnemyKilled()
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.WaveLowHealth:
                    if(GameManager.instance.activeBeastClass.health == 1)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.WaveMaxHealth:
                    if (GameManager.instance.activeBeastClass.health == GameManager.instance.activeBeastClass.maxHealth)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.FullCombo:
                    if (GameManager.instance.activeBeastClass.hasKeptComboThisWave)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.WaveNoPower:
                    if (!GameManager.instance.activeBeastClass.hasUsedPowerThisWave)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.WaveLowCombo:
                    // Passes when the best combo this wave stayed at or below behaviorValue: with
                    // 5, a best of 5 counts and 6 does not.
                    if (GameManager.instance.activeBeastClass.bestComboThisWave <= challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.WaveNoDamage:
                    if (!GameManager.instance.activeBeastClass.hasTakenDamageThisWave)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }

        ResetSingleWaveChallenges();
        // Saving after the reset means stored progress reflects the wave boundary.
        SaveManager.instance.SaveChallengeData();
    }
    /// <summary>
    /// Builds a fresh filtered list on each call, so handlers loop over a separate list even if a
    /// listener replaces slots in _currentChallenges mid-loop.
    /// </summary>
    private List<Challenge> GetValidActiveChallenges()
    {
        // These are the challenges which can currently be progressed by the player
        return this._currentChallenges.Where(ChallengeMatchesDifficulty).ToList();
    }

    /// <summary>
    /// ReachWave needs the exact wave number, so starting wave 4 counts for a challenge with value
    /// 4. Every start of wave 1 counts once toward EscapeAttempts.
    /// </summary>
    private void HandleEvent_WaveStart(int wave)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.ReachWave:
                    if(wave == challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.EscapeAttempts:
                    if(wave == 1)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Called from outside rather than from the game-over event, and it is the only place Escape
    /// progress is added, and only on a win.
    /// </summary>
    public void CheckForChallengesCompletedBeforeGameOver(bool didPlayerWin)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.Escape:
                    if (didPlayerWin)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Counts nothing; it only clears unfinished run and wave progress when a run ends.
    /// </summary>
    private void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        ResetSingleRunChallenges();
        ResetSingleWaveChallenges();
    }
    /// <summary>
    /// Tutorial enemies are filtered only for DestroyAnyEnemy; DestroySpecificEnemy and
    /// ScrapSingleEnemy count any enemy that matches.
    /// </summary>
    private void HandleEvent_EnemyDeath(DelegateParams.EnemyDeath deathParams)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.DestroyAnyEnemy:
                    // Tutorial enemies don't count for Destroy type challenges
                    if(!deathParams.enemy.isTutorialEnemy)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.DestroySpecificEnemy:
                    // behaviorValue is cast to the enemy type enum, so it must hold that enum's
                    // underlying value.
                    if(deathParams.enemy.enemyType == (EnemyManager.EnemyType)challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.ScrapSingleEnemy:
                    // Counts kills that drop at least behaviorValue scrap: with 60, a drop of 60
                    // counts and 59 does not.
                    if(deathParams.scrap >= challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Every crit counts one toward CriticalHits, whichever enemy took it.
    /// </summary>
    private void HandleEvent_Enemy_Crit(Enemy enemy)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.CriticalHits:
                    UpdateChallengeProgress(challenge, 1);
                    break;
            }
        }
    }
    /// <summary>
    /// DamageTotal adds the damage amount itself, while the other two behaviors count qualifying
    /// hits one at a time.
    /// </summary>
    private void HandleEvent_Enemy_TakeDamage(DelegateParams.EnemyDamage damageParams)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.DamageTotal:
                    UpdateChallengeProgress(challenge, damageParams.damage);
                    break;
                case Challenge.Behavior.DamageSingleHit:
                    // A single hit must reach behaviorValue: with 450, a hit of 450 counts and 449
                    // does not.
                    if(damageParams.damage >= challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.HitBombs:
                    // Every damage event on a Bomb counts, so several hits on one bomb count
                    // several times.
                    if(damageParams.enemy.enemyType == EnemyManager.EnemyType.Bomb)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Counts each application of the status effect whose enum value equals behaviorValue.
    /// </summary>
    private void HandleEvent_Enemy_AddStatusEffect(Enemy.StatusEffect effect)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.ApplyStatusEffect:
                    if(effect == (Enemy.StatusEffect)challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// One selection can count toward several behaviors at once, such as UpgradedMutation and
    /// MaxedMutation when the new level is maxLevel and maxLevel is 2 or more.
    /// </summary>
    private void HandleEvent_MutationSelect(Mutation newMutation)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.FlyMutation:
                    if(newMutation.isFlyMutation)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.UpgradedMutation:
                    // Counts any selection that leaves the mutation at level 2 or above, so each
                    // later upgrade of the same mutation counts again.
                    if(newMutation.currentLevel >= 2)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
                case Challenge.Behavior.MaxedMutation:
                    if(newMutation.currentLevel == newMutation.maxLevel)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Each use of the beast power counts one toward UseBeastPower.
    /// </summary>
    private void HandleEvent_BeastPower()
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.UseBeastPower:
                    UpdateChallengeProgress(challenge, 1);
                    break;
            }
        }
    }
    /// <summary>
    /// Matches the combo count exactly, so it counts when the combo lands on behaviorValue; a
    /// change that jumps past it without landing on it does not count.
    /// </summary>
    private void HandleEvent_ComboChange(int comboCount)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.Combo:
                    if(comboCount == challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Counts on every health change while max health is at or above behaviorValue, not just on the
    /// change that first reaches it.
    /// </summary>
    private void HandleEvent_Beast_HealthChange(int health, int maxHealth)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.StatMaxHealth:
                    if(maxHealth >= challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Adds the amount healed, so GainHealth tracks total health gained rather than the number of
    /// heals.
    /// </summary>
    private void HandleEvent_Beast_HealthIncrease(int healthIncrease)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.GainHealth:
                    UpdateChallengeProgress(challenge, healthIncrease);
                    break;
            }
        }
    }
    /// <summary>
    /// A rampage counts once if its kill count reached behaviorValue; the scrap bonus plays no part
    /// here.
    /// </summary>
    private void HandleEvent_Beast_RampageEnd(int killCount, int scrapBonus)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.Rampage:
                    if(killCount >= challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Only gains count: going from 120 to 150 adds 30, while spending scrap adds nothing, so
    /// TotalScrap tracks scrap earned.
    /// </summary>
    private void HandleEvent_Beast_ScrapChange(int newScrap, int oldScrap)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.TotalScrap:
                    if(newScrap > oldScrap)
                    {
                        UpdateChallengeProgress(challenge, newScrap - oldScrap);
                    }
                    break;
            }
        }
    }
    private void HandleEvent_SerumUse(Serum serum)
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.UseSerum:
                    UpdateChallengeProgress(challenge, 1);
                    break;
                case Challenge.Behavior.UseSpecificSerum:
                    // Compares the serum id as an int, so behaviorValue must hold that enum's
                    // underlying value.
                    if((int)serum.serumId == challenge.behaviorValue)
                    {
                        UpdateChallengeProgress(challenge, 1);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Each lightning hit event counts one toward LightningHits.
    /// </summary>
    private void HandleEvent_LightningHit()
    {
        foreach (Challenge challenge in GetValidActiveChallenges())
        {
            switch (challenge.behavior)
            {
                case Challenge.Behavior.LightningHits:
                    UpdateChallengeProgress(challenge, 1);
                    break;
            }
        }
    }

    #endregion

    #region Titles Logic

    /// <summary>
    /// Replaces the title list. Because GetTitleByRank clamps into its range, the last entry serves
    /// as the title for every rank past the final block.
    /// </summary>
    public void InitializeTitles()
    {
        // A title is awarded for every 5 (Ranks_Per_Title) ranks the player gets.
        _titleLookup = new List<string>
        {
            "Protoplasm",
            "Mitochondria",
            "Cell",
            "Organism",
            "Protozoa ",
            "Amoeba",
            "Plankton",
            "Tardigrade",
            "Invertebrate",
            "Larva",
            "Parasite",
            "Worm",
            "Specimen",
            "Pest",
            "Roach",
            "Vertebrate",
            "Bottom Feeder",
            "Vermin",
            "Whelp",
            "Prey",
            "Juvenile",
            "Creature",
            "Mutant",
            "Experiment",
            "Grunt",
            "Brute",
            "Monster",
            "Chimera",
            "Predator",
            "Jabberwocky",
            "Maneater",
            "Proto Beast",
            "Juvenile Beast",
            "Primal Beast",
            "Brutal Beast",
            "Frenzied Beast",
            "Manticore",
            "Savage Beast",
            "Ferocious Beast",
            "Ravenous Beast",
            "Monstrous Beast",
            "Evolved Beast",
            "Advanced Beast",
            "Sentient Beast",
            "Nightmare Beast",
            "Hellbeast",
            "Barghest",
            "Beast Overlord",
            "Beast Master",
            "Beast Expert",
            "Beast Mastermind",
            "Invinci-Beast",
            "Unstoppa-Beast",
            "Apex Predator",
            "Juggernaut",
            "Hecatonchir",
            "Gargantuan",
            "Behemoth",
            "Kraken",
            "Leviathan",
            "Kaiju",
            "Bahamut",
            "Gigantic Beast",
            "Tyrannic Beast",
            "Atlassian Beast",
            "Mega Beast",
            "Titan",
            "Alpha Beast",
            "Giga Beast",
            "Majestic Beast",
            "Magnificent Beast",
            "Resplendent Beast",
            "Omega Beast",
            "Epic Beast",
            "Mythic Beast",
            "Legendary Beast",
            "Eternal Beast",
            "Cosmic Creature",
            "Eldritch Beast",
            "Ultimate Beast",
        };
    }

    #endregion
}
