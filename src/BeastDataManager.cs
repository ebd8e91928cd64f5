/*
 * Keeps one BeastData per beast, keyed by the integer value of its beastType, and copies stats to
 * and from the per-stat dictionaries of a SaveBlob. InitializeAllBeastData builds the lookup and
 * the avatar button prefab list. It has to run before the save-load event arrives, because the
 * load handler indexes allBeastData directly with the saved keys and throws on a missing key. The
 * Get methods turn the same lookup back into dictionaries for saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeastDataManager : MonoBehaviour {

	public static BeastDataManager instance{
		get{ return _instance; }
	}

	public Dictionary<int, BeastData> allBeastData{
		get{ return _allBeastData; }
	}

	public List<GameObject> avatarPrefabList{
		get{ return _avatarPrefabList; }
	}

	/// <summary>
	/// The initializer means reads before InitializeAllBeastData see an empty dictionary rather
	/// than null.
	/// </summary>
	private Dictionary<int, BeastData> _allBeastData = new Dictionary<int, BeastData>();
	private List<GameObject> _avatarPrefabList = new List<GameObject>();

	private static BeastDataManager _instance;

	public delegate void HighScoreEvent();
	public static HighScoreEvent onBeastHighScoreUpdate;

	void Awake(){
		_instance = this;
		SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
	}

	/// <summary>
	/// Calling this again replaces every BeastData with a fresh object, which drops any stats
	/// restored from a save, and rebuilds the avatar list.
	/// </summary>
	public void InitializeAllBeastData()
	{
		List<BeastData> beastDataList = new List<BeastData>
		{
			new BeastDataBioHazard(),
			new BeastDataSalamancer(),
			new BeastDataBionicBunny(),
			new BeastDataBabyYeti(),
			new BeastDataKartherax(),
			new BeastDataMantis(),
			new BeastDataCarnaxJr()
		};
		_allBeastData = CreateBeastDataLookup(beastDataList);
		BuildAvatarPrefabList();
	}

	Dictionary<int, BeastData> CreateBeastDataLookup(List<BeastData> unsortedData)
	{
		Dictionary<int, BeastData> lookup = new Dictionary<int, BeastData>();
		foreach (BeastData data in unsortedData)
		{
			// Uses the indexer rather than Add, so a duplicate beastType makes the later entry win
			// instead of throwing.
			lookup[(int)data.beastType] = data;
		}	
		return lookup;
	}

	void BuildAvatarPrefabList()
	{
		// Cleared first so repeated builds do not append duplicates. The list order follows the
		// enumeration order of allBeastData.Values.
		avatarPrefabList.Clear();
		foreach (BeastData data in allBeastData.Values)
		{
			string path = "Buttons/Avatars/BtnAvatar" + data.avatarLink;
			// Resources.Load returns null for a missing path, and that null is still added, so the
			// list keeps one entry per beast.
			GameObject prefab = Resources.Load<GameObject>(path);
			avatarPrefabList.Add(prefab);
		}
	}

	public BeastData GetBeastDataByType(BeastManager.BeastType beastType)
	{
		// Throws KeyNotFoundException for a type with no data.
		return _allBeastData[(int)beastType];
	}

	#region Save & Restore data
	/// <summary>
	/// Each Get method snapshots one stat per beast into a new dictionary; Add cannot collide
	/// because the source keys are unique.
	/// </summary>
	public Dictionary<int, bool> GetBeastUnlocks()
	{
		Dictionary<int, bool> unlocks = new Dictionary<int, bool>();
		foreach (BeastData data in allBeastData.Values)
		{
			unlocks.Add((int)data.beastType, data.isUnlocked);
		}
		return unlocks;
	}
	
	public Dictionary<int, int> GetBeastHighScores()
	{
		Dictionary<int, int> highScores = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			highScores.Add((int)data.beastType, data.highScore);
		}
		return highScores;
	}

	public Dictionary<int, int> GetDifficultyCompletion()
	{
		Dictionary<int, int> difficultyCompletion = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			difficultyCompletion.Add((int)data.beastType, (int)data.difficultyComplete);
		}
		return difficultyCompletion;
	}

	/// <summary>
	/// Starts at Normal, so the result is never below Normal, even with no data.
	/// </summary>
	public Constants.Difficulty GetHighestDifficultyUnlocked()
	{
		Constants.Difficulty highestDifficulty = Constants.Difficulty.Normal;	
		foreach (BeastData data in allBeastData.Values){
			if (data.difficultyUnlocked > highestDifficulty){
				highestDifficulty = data.difficultyUnlocked;
			}
		}
		return highestDifficulty;		
	}

	public Dictionary<int, int> GetWins()
	{
		Dictionary<int, int> wins = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			wins.Add((int)data.beastType, data.wins);
		}
		return wins;
	}

	public Dictionary<int, int> GetEnemiesKilled()
	{
		Dictionary<int, int> enemiesKilled = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			enemiesKilled.Add((int)data.beastType, data.enemiesKilled);
		}
		return enemiesKilled;
	}

	public Dictionary<int, int> GetBestCombos()
	{
		Dictionary<int, int> bestCombos = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			bestCombos.Add((int)data.beastType, data.bestCombo);
		}
		return bestCombos;
	}

	public Dictionary<int, int> GetBestWaves()
	{
		Dictionary<int, int> bestWaves = new Dictionary<int, int>();
		foreach (BeastData data in allBeastData.Values)
		{
			bestWaves.Add((int)data.beastType, data.bestWave);
		}
		return bestWaves;
	}

	#endregion

	#region SaveManager events
	
	void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
	{
		//Get loaded stats
		Dictionary<int, int> beastHighScores = saveBlob.beastHighScores;
		Dictionary<int, bool> beastUnlocks = saveBlob.beastUnlocks;
		Dictionary<int, int> difficultyCompletion = saveBlob.difficultyCompletion;
		Dictionary<int, int> beastWins = saveBlob.beastWins;
		Dictionary<int, int> enemiesKilled = saveBlob.enemiesKilled;
		Dictionary<int, int> bestCombos = saveBlob.bestCombos;
		Dictionary<int, int> bestWaves = saveBlob.bestWaves;

		//Restore loaded stats
		foreach (KeyValuePair<int, int> item in beastHighScores){
			allBeastData[item.Key].highScore = item.Value;
		}
		foreach (KeyValuePair<int, bool> item in beastUnlocks){
			allBeastData[item.Key].isUnlocked = item.Value;
		} 
		foreach (KeyValuePair<int, int> item in difficultyCompletion){
			// Difficulty is stored as an int and cast back to the enum.
			allBeastData[item.Key].difficultyComplete = (Constants.Difficulty)item.Value;
		} 
		foreach (KeyValuePair<int, int> item in beastWins){
			allBeastData[item.Key].wins = item.Value;
		}
		foreach (KeyValuePair<int, int> item in enemiesKilled){
			allBeastData[item.Key].enemiesKilled = item.Value;
		}
		foreach (KeyValuePair<int, int> item in bestCombos){
			allBeastData[item.Key].bestCombo = item.Value;
		}
		foreach (KeyValuePair<int, int> item in bestWaves){
			allBeastData[item.Key].bestWave = item.Value;
		} 

		SaveManager.instance.LoadOk();
	}
	#endregion

	#region Public Methods
	//Records the score and returns if it was the highest score
	public bool RecordFinalScore(BeastManager.BeastType beastType, int finalScore)
	{
		int beastTypeValue = (int)beastType;
		BeastData data;
		// An unknown type returns false. A tie does not count: with a high score of 500, a final
		// score of 500 returns false and changes nothing.
		if (allBeastData.TryGetValue (beastTypeValue, out data) && finalScore > data.highScore) {
			data.highScore = finalScore;
			return true;
		}
		return false;
		}
	#endregion
}
