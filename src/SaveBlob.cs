using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SaveBlob
{

   
	public int totalBioBits;
	public bool biobitsMultiplier;

	public bool isMusicEnabled;
	public bool isSoundEnabled;

	public int completedRuns;
	public int adsWatched;

	public string adResetTime;
	public string dailyRewardTime;

	//this is now: dictionary of beastType - Unlocked
	public Dictionary<int, bool> beastUnlocks;

	//this is now: dictionary of beastType - completedDifficulty
	public Dictionary<int, int> difficultyCompletion;

	//this is now: dictionary of mutId - currentLevel
	public Dictionary<int, int> mutationLevels;

	//this is now: dictionary of serumId - ownedQuantity
	public Dictionary<int, int> serumInventory;

	//this is now dictionary of beastType - bestScore
	public Dictionary<int, int> beastHighScores = new Dictionary<int, int>();

	//this is now dictionary of beastType - wins
	public Dictionary<int, int> beastWins = new Dictionary<int, int>();
	//this is now dictionary of beastType - Killed
	public Dictionary<int, int> enemiesKilled = new Dictionary<int, int>();
	public Dictionary<int, int> bestCombos = new Dictionary<int, int>();
	public Dictionary<int, int> bestWaves = new Dictionary<int, int>();
	public Dictionary<int, bool> tutorialStatus = new Dictionary<int, bool>();

	//challenge variables
	public List<int> currentChallengeIds;
	public List<int> challengeDifficulties;
	public List<int> challengesProgress;
	public int newChallengeId;

	public int challengeRank;
	public int challengeStars;

	public SaveBlob()
	{
		//set default values for all variables
		totalBioBits = 0;
		biobitsMultiplier = false;

		isMusicEnabled = true;
		isSoundEnabled = true;

		completedRuns = 0;
		adsWatched = 0;

		// Index i of these three lists describes the same challenge, so they stay the same length.
		// Difficulty None is the same value DefaultDifficultyCompletion uses.
		currentChallengeIds = new List<int>() { 0, 1, 2 };
		challengesProgress = new List<int>() { 0, 0, 0 };
		challengeDifficulties = new List<int>() { (int)Constants.Difficulty.None, (int)Constants.Difficulty.None, (int)Constants.Difficulty.None };

		challengeStars = 0;
		challengeRank = 1;
		// Matches the highest id in currentChallengeIds.
		newChallengeId = 2;

		// GameManager, BeastDataManager, MutationManager and SerumManager instances must exist
		// before a SaveBlob is built, or the constructor throws.
		if (GameManager.instance.sessionTimeOK)
		{
			// Both times are two days before the session time, in round-trip "O" format. If
			// session time isn't OK, they stay null.
			adResetTime = GameManager.instance.sessionDateTime.AddDays(-2).ToString("O");
			dailyRewardTime = GameManager.instance.sessionDateTime.AddDays(-2).ToString("O");
		}

		beastUnlocks = DefaultBeastUnlocks();
		difficultyCompletion = DefaultDifficultyCompletion();
		mutationLevels = DefaultMutationLevels();
		serumInventory = DefaultSerumInventory();

		InitDefaultBeastDataValues();
	}

	/// <summary>
	/// These dictionaries are created at field declaration, so they already exist here. Add throws
	/// if two beasts share a beastType. tutorialStatus is left empty.
	/// </summary>
	private void InitDefaultBeastDataValues()
	{
		BeastData[] allBeasts = BeastDataManager.instance.allBeastData.Values.ToArray();
		for (int i = 0; i < allBeasts.Length; i++)
		{
			int beastId = (int)allBeasts[i].beastType;
			beastWins.Add(beastId, 0);
			enemiesKilled.Add(beastId, 0);
			bestCombos.Add(beastId, 0); 
			bestWaves.Add(beastId, 0);
			beastHighScores.Add(beastId, 0);
		}

	}




	/// <summary>
	/// One entry per beast, taken from its isUnlockedByDefault flag. A duplicate beastType makes
	/// Add throw.
	/// </summary>
	private static Dictionary<int, bool> DefaultBeastUnlocks()
	{
		Dictionary<int, bool> defaultUnlocks = new Dictionary<int, bool>();
		foreach (BeastData b in BeastDataManager.instance.allBeastData.Values)
		{
			defaultUnlocks.Add((int)b.beastType, b.isUnlockedByDefault);
		}

		return defaultUnlocks;
	}

	private static Dictionary<int, int> DefaultDifficultyCompletion()
	{
		Dictionary<int, int> defaultCompletion = new Dictionary<int, int>();
		foreach (BeastData b in BeastDataManager.instance.allBeastData.Values)
		{
			defaultCompletion.Add((int)b.beastType, (int)Constants.Difficulty.None);
		}

		return defaultCompletion;
	}

	private static Dictionary<int, int> DefaultMutationLevels()
	{
		Dictionary<int, int> defaultMutations = new Dictionary<int, int>();

		int defaultLevel = 0;
		foreach (Mutation m in MutationManager.instance.GetAllMutations().Values)
		{
			// Tier 0 mutations start at level 1. Every other tier starts at 0.
			defaultLevel = (m.shopTier == 0 ? 1 : 0);
			defaultMutations.Add((int)m.mutId, defaultLevel);
		}

		return defaultMutations;
	}

	private static Dictionary<int, int> DefaultSerumInventory()
	{
		Dictionary<int, int> defaultSerums = new Dictionary<int, int>();
		foreach (Serum s in SerumManager.instance.GetAllSerums().Values)
		{
			defaultSerums.Add((int)s.serumId, 0);
		}

		return defaultSerums;
	}




}
