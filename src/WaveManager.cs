/*
 * Runs the wave loop of a run: it picks the area for each wave, sizes the wave, spawns enemies in
 * bursts from a coroutine, counts deaths and reports the end of a wave through static delegates. A
 * new game runs UpdateNextWave, then PrepareForNextWave; StartWave then starts
 * DelayedSpawnEnemiesRoutine, which drives EnemySpawnerRoutine and SpawnEnemy. Each Enemy.onDeath
 * goes to HandleEvent_Enemy_Death and then CheckForEndOfWave. That either defers to
 * CheckForWaveOverRoutine, which fires onLastEnemyKilled, or, in the tutorial, goes straight on to
 * wave 1. The dead count, the manual-spawn count and the per-type live counts are shared by all
 * these steps and are reset at the start of PrepareForNextWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveManager : MonoBehaviour {

	public const int Tutorial_Wave = 0;
	public const int First_Wave = 1;
	/// <summary>
	/// Outside survival this is also the last index of the ten-entry per-wave lists, so a story
	/// wave above 9 would index past the end of those lists.
	/// </summary>
	public const int Final_Wave = 9;
	/// <summary>
	/// From this survival wave on, isPastMutationChoices reports true.
	/// </summary>
	public const int Survival_End_Mutations_Wave = 12;

	public delegate void WaveEvent(int wave);
	public static WaveEvent onWaveStart;
	public static WaveEvent onTutorialStart;

	public delegate void EnemyEvent();
	public static EnemyEvent onLastEnemyKilled;

	public delegate void WaveProgressEvent(int deadEnemies, int totalEnemies);
	/// <summary>
	/// Carries the dead count and the wave total, which is the planned spawns plus any manual
	/// spawns.
	/// </summary>
	public static WaveProgressEvent onWaveProgressChange;

	public delegate void TutorialProgressEvent(int deadEnemies);
	public static TutorialProgressEvent onTutorialProgressChange;

	/// <summary>
	/// A single enumerator is reused across waves; EndWaveSpawns stops it and replaces it with a
	/// fresh one, so the next StartCoroutine runs the loop from the top.
	/// </summary>
	private IEnumerator _enemySpawnRoutine;
	/// <summary>
	/// True means the type has not been picked yet in this run and should get extra spawn delays;
	/// ChooseEnemyTypeToSpawn sets it to false after the first pick.
	/// </summary>
	private Dictionary<EnemyManager.EnemyType, bool> _firstEnemyTracker;

	private Area _previousArea;
	private Area _currentArea;
	private Area _nextArea;

	private int _currentWave;

    private int _enemiesToSpawnThisWave;
    public int enemiesToSpawnThisWave {
        get
        {
            // The debug overrides change only what is read here; the stored value stays as it was.
            // The wave-one override takes priority on wave 1, and the all-waves override skips the
            // tutorial and the final wave.
            int numEnemies = _enemiesToSpawnThisWave;
            if (EpicDebug.Wave_One_Unit_Count_Override > 0 && currentWave == First_Wave) {
                numEnemies = EpicDebug.Wave_One_Unit_Count_Override;
            } else if (EpicDebug.All_Waves_Unit_Count_Override > 0 && currentWave >= First_Wave && !isFinalWave) {
                numEnemies = EpicDebug.All_Waves_Unit_Count_Override;
            }
            return numEnemies;
        }
        set { _enemiesToSpawnThisWave = value; }
    }

    /// <summary>
    /// Stops onLastEnemyKilled from firing twice for one wave when several deaths each start a
    /// check.
    /// </summary>
    private bool _isWaveOver;
	/// <summary>
	/// Counts spawner loop passes; it goes up only after the post-spawn waits, so it lags the
	/// enemies actually on the map.
	/// </summary>
	private int _currentSpawnedEnemies;

	private int _currentDeadEnemies;

    /// <summary>
    /// Enemies spawned with isAutoSpawn false; they add to the number of deaths needed to end the
    /// wave.
    /// </summary>
    private int _manuallySpawnedEnemyCount;

    /// <summary>
    /// _currentBurstSize goes down by one per auto spawn, and when it reaches zero the spawner
    /// waits _currentBurstDelay and then refills both values.
    /// </summary>
    private float _currentBurstDelay;
	private float _currentBurstSize;

    /// <summary>
    /// One-off extra waits around the next spawn, set when a new enemy type is chosen and cleared
    /// after that spawn.
    /// </summary>
    private float _preSpawnDelayIncrease;
    private float _postSpawnDelayIncrease;

    /// <summary>
    /// Live enemies per type: raised on spawn, lowered on death and compared with the EnemyManager
    /// cap.
    /// </summary>
    private Dictionary<EnemyManager.EnemyType, int> _currentEnemyCount;

	private int _healthBotsLeftThisWave;
	public int healthBotsLeftThisWave
	{
		get { return _healthBotsLeftThisWave; }
		set { _healthBotsLeftThisWave = value; }
	}

	/// <summary>
	/// Goes down on each auto spawn; a health bot is chosen once it is at or below zero.
	/// </summary>
	private int _spawnsTilHealthEnemy;

	/// <summary>
	/// A wave can be skipped at most once per run; _skipThisWave marks the wave currently being
	/// skipped.
	/// </summary>
	private bool _hasSkippedWaveThisRun;
	private bool _skipThisWave;

	private GameObject _enemyTutorialUL;
	private GameObject _enemyTutorialUR;
	private GameObject _enemyTutorialLL;
	private GameObject _enemyTutorialLR;
	private GameObject _enemyTutorialDestroyed;

	private GameObject _enemyScientistUL;
	private GameObject _enemyScientistUR;
	private GameObject _enemyScientistLL;
	private GameObject _enemyScientistLR;

    private static WaveManager _instance;
    public static WaveManager instance {
        get { return _instance; }
    }

    private float currentSpawnDelay
    {
        get
        {
            // Base 0.6s. On Normal wave 1, while fewer than 80% are spawned, the delay starts at
            // 1.4s and drops linearly to 0.7s once 75% are spawned. For example, with 40 enemies
            // and 15 spawned, fraction = 15/30 = 0.5, giving 1.4 - 0.35 = 1.05s, before a random
            // spread of ±25%.
            float newDelay = 0.6f;
            if (currentWave == First_Wave && GameManager.instance.currentDifficulty == Constants.Difficulty.Normal && _currentSpawnedEnemies < enemiesToSpawnThisWave * 0.8f) {
                newDelay = 0.7f;
                float fraction = _currentSpawnedEnemies/ (enemiesToSpawnThisWave * 0.75f);
                fraction = Mathf.Clamp(fraction, 0, 1);
                newDelay = 2f * newDelay - newDelay * fraction;
            }
            newDelay = EpicRandom.Range(newDelay * 0.75f, newDelay * 1.25f);
            Mathf.Clamp(newDelay, 0.2f, 2f);
            return newDelay;
        }
    }

    public int currentWave {
		get { return _currentWave; }
		private set { _currentWave = value; }
	}
    public string currentWaveName {
        get {
            // wherever we access this, we want wave1 to be bicentennial man 
            int wave = currentWave == Tutorial_Wave ? First_Wave : currentWave;
            // Outside survival, wave 1 always shows the fixed first-area name, whatever area was
            // chosen.
            if (GameManager.instance.isSurvivalMode) {
                return "Wave " + wave;
            } else {
                return (wave == First_Wave) ? AreaManager.First_Area_Name : currentArea.name;
            }
        }
    }
	public Area previousArea {
		get { return _previousArea; }
		private set { _previousArea = value; }
	}
	public Area currentArea {
		get { return _currentArea; }
		private set { _currentArea = value; }
	}
	public Area nextArea {
		get { return _nextArea; }
		private set { _nextArea = value; }
	}

	public bool isFinalWave {
		// Never true in survival, where waves keep going past 9.
		get { return (currentWave == Final_Wave && !GameManager.instance.isSurvivalMode); }
	}
	public bool isTutorialWave {
		get { return (currentWave == Tutorial_Wave); }
	}
	public Area tutorialArea {
		get { return AreaManager.instance.GetAreaById(Area.AreaId.Tutorial); }
	}
	public Area firstArea {
		get { 
            // Story difficulties map to a fixed area; survival asks AreaManager for an area using
            // the current wave; any other difficulty gives null.
            switch(GameManager.instance.currentDifficulty) {
                case Constants.Difficulty.Normal:
                    return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinEasy);
                
                case Constants.Difficulty.Hard:
                    return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinHard);

                case Constants.Difficulty.Insane:
                    return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinInsane);

                case Constants.Difficulty.Survival:
                    return AreaManager.instance.GetRandomSurvivalArea(currentWave);
                
                default:
                    return null;
            }  
        }
	}

	public int currentDeadEnemies {
		get { return _currentDeadEnemies; }
		private set {
			// In the tutorial, listeners hear only real changes, and the popup and beast-power
			// steps at 2 and 4 deaths run only if onTutorialProgressChange has a subscriber.
			// Outside the tutorial every write is reported, even an unchanged one.
			int oldDeadEnemies = _currentDeadEnemies;
			_currentDeadEnemies = value;

			if (isTutorialWave) {
				if (onTutorialProgressChange != null && oldDeadEnemies != value) {
					if (value == 2) {
						PopupUIManager.instance.DestroyPopups();
					}
					if (value == 4) {
						TutorialManager.instance.ShowBeastPowerTutorial();
					}
					onTutorialProgressChange.Invoke(value);
				}
			} else {
				if (onWaveProgressChange != null)
					onWaveProgressChange.Invoke(value, enemiesToSpawnThisWave + _manuallySpawnedEnemyCount);
			}
		}
	}

    public bool isPastMutationChoices
    {
        get {
            return GameManager.instance.isSurvivalMode && currentWave >= Survival_End_Mutations_Wave;
        }
    }
	// ******************************
	//     Enemy Data Utility 
	// ******************************

	private void IncreaseEnemyCount(EnemyManager.EnemyType enemyType) {
		// IncreaseEnemyCount, DecreaseEnemyCount and GetEnemyCount add a missing type at 1 or 0,
		// so a type seen for the first time never starts below zero.
		if (_currentEnemyCount.ContainsKey(enemyType)) {
			_currentEnemyCount[enemyType]++;
		} else {
			_currentEnemyCount.Add(enemyType, 1);
		}
	}

	private void DecreaseEnemyCount(EnemyManager.EnemyType enemyType) {
		if (_currentEnemyCount.ContainsKey(enemyType)) {
			_currentEnemyCount[enemyType]--;
		} else {
			_currentEnemyCount.Add(enemyType, 0);
		}
	}

	private int GetEnemyCount(EnemyManager.EnemyType enemyType) {
		if (_currentEnemyCount.ContainsKey(enemyType)) {
			return _currentEnemyCount[enemyType];
		} else {
			_currentEnemyCount.Add(enemyType, 0);
			return 0;
		}
	}

	private int GetMinSpawnsThisWave() {
		if (!GameManager.instance.isSurvivalMode) {
			// Indexed by wave number (the tutorial gets 0, the final wave 1). Survival grows by 3
			// per wave, for example 55 at wave 5.
			List<int> numEnemiesPerWave = new List<int>() { 0, 35, 40, 45, 50, 55, 55, 55, 55, 1 };
    		return numEnemiesPerWave[currentWave];
    	} else {
    		return 40 + currentWave * 3;
    	}
	}

	private int GetMaxSpawnsThisWave() {
		if (!GameManager.instance.isSurvivalMode) {
			// Upper bound paired with GetMinSpawnsThisWave; survival grows by 4 per wave, for
			// example 65 at wave 5.
			List<int> numEnemiesPerWave = new List<int>() { 0, 40, 50, 55, 60, 65, 65, 65, 65, 1 };
			return numEnemiesPerWave[currentWave];
		} else {
			return 45 + currentWave * 4;
		}
	}

	// ******************************
	//     Core Game Loop Stuff
	// ******************************

	private void Awake() {
		// The singleton is set first so other objects can reach it. onLoad_BeastSelect gets two
		// handlers, one for cleanup and one for resetting the wave.
		_instance = this;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		LoadingDoorsUIManager.onLoad_BeastSelect += HandleLoad_BeastSelect;
		Beast.onDeath += HandleEvent_Beast_Death;
		Enemy.onDeath += HandleEvent_Enemy_Death;
		LoadingDoorsUIManager.onLoad_BeastSelect += HandleEvent_Doors_LoadBeastSelect;

		_enemySpawnRoutine = EnemySpawnerRoutine();
		// Goes through the setter; with the wave still at its default 0 (tutorial) and the count
		// unchanged, no event fires.
		currentDeadEnemies = 0;
        _preSpawnDelayIncrease = 0f;
        _postSpawnDelayIncrease = 0f;
        _manuallySpawnedEnemyCount = 0;
		_hasSkippedWaveThisRun = false;
		_skipThisWave = false;
		_firstEnemyTracker = new Dictionary<EnemyManager.EnemyType, bool>();
		_currentEnemyCount = new Dictionary<EnemyManager.EnemyType, int>();
	}

	private bool AreAllEnemiesDead() {
		// Uses >=, so deaths beyond the total still count as cleared.
		return (currentDeadEnemies >= enemiesToSpawnThisWave + _manuallySpawnedEnemyCount);
	}

	public void UpdateNextWave(bool incrementWave) {
        // we want to repeat the last wave and just start up here again
		if (GameManager.instance.activeBeastClass.repeatThisWave) {
			// The flag is used up here, so the wave is repeated only once; the wave number and
			// areas stay the same.
			GameManager.instance.activeBeastClass.repeatThisWave = false;
			previousArea = currentArea;
		} else {
			if (incrementWave) {
				currentWave++;
			}
			// SelectCurrentArea must run before SelectNextArea, because the next area is drawn
			// from the options of the new current area.
			SelectCurrentArea();
			SelectNextArea();
		}
	}

	public void PrepareForNextWave(bool cleanOldAssets, bool loadNewAssets) {
		// -------- clean out stuff (if it's needed) ----------
		currentDeadEnemies = 0;
		// The counters are cleared before sizing the wave; PrepareTutorialWave has to run after
		// this call or its manual spawns would be wiped from the total.
		_manuallySpawnedEnemyCount = 0;
		_isWaveOver = false;
		_currentEnemyCount.Clear();

		if (cleanOldAssets) {
			CleanUpAssets(false);
		}

		// -------- start making new waves ----------
		float waveMultiplier = (isTutorialWave || isFinalWave) ? 1f : DifficultyHelper.GetWaveLengthMultiplier();
		int numOfSpawnsThisWave = EpicRandom.Range(GetMinSpawnsThisWave(),
															GetMaxSpawnsThisWave());
		// Example: min 40 and max 50 roll 45; with a multiplier of 1.2 this gives floor(54) = 54
		// enemies.
		enemiesToSpawnThisWave = (int)Mathf.Floor(numOfSpawnsThisWave * waveMultiplier);

		// Health bots are set after the wave size, because SetNumSpawnsTilHealthBot reads
		// enemiesToSpawnThisWave.
		healthBotsLeftThisWave = GetNumberOfHealthBotsThisWave();
		SetNumSpawnsTilHealthBot();

		// set up level and enemies
		if (loadNewAssets) {
			AreaManager.instance.LoadStandardAssets();
			AreaManager.instance.LoadAreaAssets(currentArea);
            MapManager.instance.LoadMap(currentArea.mapId);

			// The tutorial also loads the first real area now, since the switch to wave 1 calls
			// this method again without loading assets.
			if (isTutorialWave)
				AreaManager.instance.LoadAreaAssets(nextArea);
		}

		UpdateBurstData();
	}

	// must be called after PrepareForNextWave!
	public void StartWave() {
		// The tutorial starts no spawner; its enemies come from PrepareTutorialWave.
		if (isTutorialWave) {
			if (onTutorialStart != null)
				onTutorialStart.Invoke(currentWave);
		} else {
			if (onWaveStart != null) {
                onWaveStart.Invoke(currentWave);
            }
            
            // See if we should skip this wave
			if (!_hasSkippedWaveThisRun
				&& !isFinalWave
				&& GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.SkipWave) > 0) {
				// Jumps straight to the end-of-wave check, which forces the wave over because
				// _skipThisWave is set.
				_hasSkippedWaveThisRun = true;
				_skipThisWave = true;
				CheckForEndOfWave();
			} else {
				StartCoroutine(DelayedSpawnEnemiesRoutine());
			}
		}
	}

	private IEnumerator DelayedSpawnEnemiesRoutine() {
		// The first story wave waits longer unless the breakout tutorial is skipped by debug.
		if (!EpicDebug.Skip_Breakout_Tutorial && currentWave == First_Wave  && !GameManager.instance.isSurvivalMode) {
			yield return new WaitForSeconds(3f);
		} else {
			yield return new WaitForSeconds(1.5f);
		}
		// If the beast died during the wait, the spawner never starts for this wave.
		if (GameManager.instance.isActiveBeastAlive) {
			StartCoroutine(_enemySpawnRoutine);
		}
	}

	private IEnumerator CheckForWaveOverRoutine(bool forceWaveOver) {
		// Waits before checking again, so the count is read after the delay. Forcing skips both
		// the all-dead test and the _isWaveOver guard.
		yield return new WaitForSeconds(0.75f);
		bool canWaveEnd = (AreAllEnemiesDead() && !_isWaveOver) || forceWaveOver;
		
		// _isWaveOver is set only when the event actually fires, so a dead beast or no listener
		// leaves later checks free to fire.
		if (canWaveEnd && GameManager.instance.activeBeastClass.isAlive && onLastEnemyKilled != null) {
			onLastEnemyKilled.Invoke();
			_isWaveOver = true;
		}
	}

	public void PrepareTutorialWave() {
		SpawnTutorialContainmentCell();
		SpawnTutorialScientists();
	}

	/// <summary>
	/// Builds the five cell pieces at the beast's position with z = -6. Only the UL piece stays
	/// active; HandleEvent_Enemy_Death shows the rest one at a time.
	/// </summary>
	private void SpawnTutorialContainmentCell() {
        Vector3 startLocalPosition = MapManager.instance.beastLocalPosition;
        startLocalPosition.z = -6f;
        _enemyTutorialUL = SpawnEnemy(EnemyManager.EnemyType.TutorialUL, startLocalPosition, false);
		_enemyTutorialUR =	SpawnEnemy(EnemyManager.EnemyType.TutorialUR, startLocalPosition, false);
		_enemyTutorialLL =	SpawnEnemy(EnemyManager.EnemyType.TutorialLL, startLocalPosition, false);
		_enemyTutorialLR =	SpawnEnemy(EnemyManager.EnemyType.TutorialLR, startLocalPosition, false);
		_enemyTutorialDestroyed = SpawnEnemy(EnemyManager.EnemyType.TutorialDestroyed, startLocalPosition, false);

		_enemyTutorialUL.transform.localRotation = Quaternion.identity;
		_enemyTutorialUR.transform.localRotation = Quaternion.identity;
		_enemyTutorialLL.transform.localRotation = Quaternion.identity;
		_enemyTutorialLR.transform.localRotation = Quaternion.identity;
		_enemyTutorialDestroyed.transform.localRotation = Quaternion.identity;

		_enemyTutorialUR.SetActive(false);
		_enemyTutorialLL.SetActive(false);
		_enemyTutorialLR.SetActive(false);
		_enemyTutorialDestroyed.SetActive(false);
	}

	private void SpawnTutorialScientists() {
		// One scientist per corner spawner, all manual spawns, so they count toward the deaths
		// needed to end the tutorial.
		_enemyScientistUL = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.UpperLeft), false);
		_enemyScientistUR = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.UpperRight), false);
		_enemyScientistLL = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.LowerLeft), false);
		_enemyScientistLR = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.LowerRight), false);
	}

	private void AlertTutorialScientist(GameObject scientist) {
		scientist.GetComponent<Enemy>().TriggerAnimation(Enemy.AnimationTrigger.TransitionToMove);
	}

	private IEnumerator EnemySpawnerRoutine() {
		// The reset runs when the coroutine first advances; the loop condition reads the wave
		// total again on every pass.
		_currentSpawnedEnemies = 0;
		while (_currentSpawnedEnemies < enemiesToSpawnThisWave) {
            // check if it's time for a burst wait and do that if necessary
            if (_currentBurstSize <= 0) {
				// Example: a burst of 3 spawns three enemies back to back, then waits the burst
				// delay and rolls a new burst.
				yield return new WaitForSeconds(_currentBurstDelay);
				UpdateBurstData();
			}
            //try to spawn an enemy
            EnemyManager.EnemyType newEnemyType = ChooseEnemyTypeToSpawn();
            
			// The type is chosen before the wait, so any extra delay it sets for a new type
			// applies to this spawn.
			yield return new WaitForSeconds(_preSpawnDelayIncrease);
			SpawnEnemy(newEnemyType);
			_currentBurstSize -= 1;
			yield return new WaitForSeconds(_postSpawnDelayIncrease);
            _preSpawnDelayIncrease = 0f; 
            _postSpawnDelayIncrease = 0f;
            // The counter goes up only after this delay, so currentSpawnDelay sees the older count
            // while it is computed.
            yield return new WaitForSeconds(currentSpawnDelay);
            _currentSpawnedEnemies++;
		}
		EndWaveSpawns();
	}

	public GameObject SpawnEnemy(EnemyManager.EnemyType enemyType, Vector3? startLocalPosition = null, bool isAutoSpawn = true, bool hasSpawnInvincibility = false) {

        GameObject newEnemyGameObject = EnemyManager.instance.CreateEnemy(enemyType);
        Enemy newEnemy = newEnemyGameObject.GetComponent<Enemy>();

        // apply enemy special abilities if it's an automatic spawn and difficulty is high enough 
        if (!isTutorialWave && isAutoSpawn) {
            // random chance to give a random upgrade based on the enemy upgrade chance of the wave, if not manually spawned
            if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal || EpicDebug.Force_EnemyUpgrade != null) {
                // Only auto spawns outside the tutorial get upgrades, and only on non-Normal
                // difficulty or when a debug upgrade is forced.
                newEnemy.AddRandomUpgrade();
            }
        }

        if (hasSpawnInvincibility) {
            newEnemy.StartSpawnInvincibility();
        }

		if (!isAutoSpawn) {
			// Manual spawns add to the death total; auto spawns instead move the health-bot
			// countdown.
			_manuallySpawnedEnemyCount++;
		} else {
			_spawnsTilHealthEnemy--;
		}

		// if not set, place it at a random spawn-- otherwise, place it at the given location
		if (startLocalPosition == null) {
			// With a given position, the enemy is first placed at the central spawner and then
			// moved and turned to face the beast.
			MapManager.instance.PlaceEnemyAtRandomSpawner(newEnemyGameObject, true);
		} else {
			MapManager.instance.PlaceEnemyAtSpawner(newEnemyGameObject, MapManager.Spawner.Central, false);
			newEnemyGameObject.transform.localPosition = startLocalPosition.Value;
            newEnemyGameObject.FaceBeast(newEnemy.laneOffset);
		}

		IncreaseEnemyCount(enemyType);
		newEnemy.DoSpawnActions();
		return newEnemyGameObject;
	}

	private EnemyManager.EnemyType ChooseEnemyTypeToSpawn() {
		EnemyManager.EnemyType chosenEnemyType = EnemyManager.EnemyType.Guard;

		// see if it's the final wave
		if (!isFinalWave) {
			// check for health bots first
			if (healthBotsLeftThisWave > 0 && _spawnsTilHealthEnemy <= 0 && EpicDebug.All_Waves_Unit_Count_Override == 0) {
                // A health bot takes priority once its countdown runs out; the wave-one debug
                // override blocks it only on wave 1.
                if (EpicDebug.Wave_One_Unit_Count_Override == 0 || currentWave > First_Wave) {
    				healthBotsLeftThisWave--;
    				SetNumSpawnsTilHealthBot();
    				return EnemyManager.EnemyType.Health;
                }
			}
		}

		// check the other stuff
		int totalSpawnWeight = 0;
		// enemyTypes and spawnWeights are parallel lists; types at their cap add no weight.
		for(int i=0; i<currentArea.enemyTypes.Count; i++) {
			if (CanSpawnMoreOfEnemyType(currentArea.enemyTypes[i])) {
				totalSpawnWeight += currentArea.spawnWeights[i];
			}
		}
       
        // roll for an enemy's spawn chance
		int randomChoice = EpicRandom.Range(1, totalSpawnWeight);
		// Cumulative walk: with weights 5, 3 and 2 and a roll of 7, the running sums are 5 and
		// then 8, so the second type is picked. Guard stays the result if nothing matches.
		int levelSpawnWeight = 0;
		for(int i=0; i<currentArea.enemyTypes.Count; i++) {
			if (CanSpawnMoreOfEnemyType(currentArea.enemyTypes[i])) {
				levelSpawnWeight += currentArea.spawnWeights[i];
			}
			if (levelSpawnWeight >= randomChoice) {
				chosenEnemyType = currentArea.enemyTypes[i];
				break;
			}
		}

		if (IsEnemyNew(chosenEnemyType)) {
			// The first sighting of a type gets 1.5s of extra wait before it spawns and 2s after.
			_preSpawnDelayIncrease = 1.5f;
			_postSpawnDelayIncrease = 2.0f;
			_firstEnemyTracker[chosenEnemyType] = false;
		}

        if (EpicDebug.Test_Enemy != null) {
            // The debug test enemy replaces the roll after the new-type check, so the tracker
            // marks the rolled type, not the test type.
            chosenEnemyType = (EpicDebug.Test_Enemy ?? chosenEnemyType);
        }
		return chosenEnemyType;
	}

	private void EndWaveSpawns() {
		StopCoroutine(_enemySpawnRoutine);
		_enemySpawnRoutine = EnemySpawnerRoutine();
	}

	// ******************************
	//     Spawning
	// ******************************

	private void UpdateBurstData() {
		// The size is rounded up to a whole count, for example 4 × 1.3 = 5.2 gives 6, and the
		// delay is rounded up to whole seconds.
		_currentBurstSize = Mathf.CeilToInt((currentArea.GetNextBurstSize() *
                                      DifficultyHelper.GetBurstSizeMultiplier()));
		_currentBurstDelay = Mathf.Ceil(currentArea.GetNextBurstDelay() *
									  DifficultyHelper.GetBurstDelayMultiplier());
	}

	private int GetNumberOfHealthBotsThisWave() {
		// This early return also skips the mutation bonus below.
		if (isFinalWave || (currentWave == First_Wave && GameManager.instance.currentDifficulty == Constants.Difficulty.Normal)) {
			return 0;
		}

		int numHBs = 0;
		if (!GameManager.instance.isSurvivalMode) {
            List<int> numHealthBotList = new List<int>() { -1, 3, 3, 3, 3, 2, 2, 2, 1, -1 };
            int numHealthBots   = numHealthBotList[currentWave];
			// Rolls around the per-wave table value, lowers it by difficulty, then clamps it to
			// 0–3. The mutation can then raise it to 4.
			numHBs = EpicRandom.Range(numHealthBots - 1, numHealthBots + 1) - DifficultyHelper.GetHealthSpawnDecrease();
			numHBs = Mathf.Clamp(numHBs, 0, 3);
		} else {
			numHBs = 0;
		}

		if (GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.MoreHealthBots) != 0f) {
			numHBs++;
		}
		return numHBs;
	}

	public int GetEnemyUpgradeChanceThisWave() {
		if (!GameManager.instance.isSurvivalMode) {
            List<int> upgradeChancePerWave = new List<int>() { 0, 20, 25, 25, 30, 35, 40, 45, 50, 0 };
			// Indexed by wave like the spawn tables; survival adds 2 per wave.
			return upgradeChancePerWave[currentWave];
		} else {
            return 50 + currentWave * 2;
		}
	}

	public void SetNumSpawnsTilHealthBot() {
		// Returning when no bots are left avoids dividing by zero below; the old countdown is left
		// as it was.
		if (healthBotsLeftThisWave == 0)
			return;

		// Example: 50 enemies, no manual spawns and 3 bots give a countdown between 10 and
		// floor(50/3) = 16 spawns.
		int minSpawns = Mathf.FloorToInt(enemiesToSpawnThisWave * 0.2f);
		int maxSpawns = Mathf.FloorToInt((enemiesToSpawnThisWave - _manuallySpawnedEnemyCount) / (float)_healthBotsLeftThisWave);
		_spawnsTilHealthEnemy = EpicRandom.Range(minSpawns, maxSpawns);
	}

	// ******************************
	//     Game State Event Listeners
	// ******************************

	private void HandleLoad_NewGame() {
		// Areas are built, and on Insane randomized, before the tracker reset, which walks the
		// area graph from firstArea.
		AreaManager.instance.BuildAreas();
		if (GameManager.instance.currentDifficulty == Constants.Difficulty.Insane) {
			AreaManager.instance.RandomizeOneEnemyPerArea();
		}
		ResetFirstEnemyTracker();
		currentWave = Tutorial_Wave;
		if (EpicDebug.Skip_Breakout_Tutorial || GameManager.instance.isSurvivalMode)
			currentWave = First_Wave;
		_hasSkippedWaveThisRun = false;
		_skipThisWave = false;

		// The wave is not incremented here, because currentWave has just been set to the starting
		// wave.
		UpdateNextWave(false);
			
		PrepareForNextWave(false, true);
	}

	private void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath enemyDeathParams) {
		// Going through the setter sends progress events before the type count and the tutorial
		// steps are updated.
		currentDeadEnemies++;
		EnemyManager.EnemyType enemyType = enemyDeathParams.enemy.enemyType;
		DecreaseEnemyCount(enemyType);

		// TutorialWaveStuff
		if (isTutorialWave) {
			// Each of the first four tutorial deaths alerts one scientist and shows the next cell
			// piece with its collider turned on.
			switch (currentDeadEnemies) {
				case 1:
					AlertTutorialScientist(_enemyScientistUL);
					_enemyTutorialUR.SetActive(true);
					_enemyTutorialUR.GetComponent<Collider2D>().enabled = true;
					break;
				
				case 2:
					AlertTutorialScientist(_enemyScientistUR);
					_enemyTutorialLL.SetActive(true);
					_enemyTutorialLL.GetComponent<Collider2D>().enabled = true;
					break;
				case 3:
					AlertTutorialScientist(_enemyScientistLL);
					_enemyTutorialLR.SetActive(true);
					_enemyTutorialLR.GetComponent<Collider2D>().enabled = true;
					break;
				case 4:
					AlertTutorialScientist(_enemyScientistLR);
					_enemyTutorialDestroyed.SetActive(true);
					_enemyTutorialDestroyed.GetComponent<Collider2D>().enabled = true;
					break;
				}
		}

		CheckForEndOfWave();
	}

	private void CheckForEndOfWave() {
		// Outside the tutorial the end is deferred to the coroutine; the tutorial moves straight
		// into wave 1 without loading, since its Prepare call already loaded the next area.
		if (AreAllEnemiesDead() || _skipThisWave) {
			if (!isTutorialWave) {
				// _skipThisWave is passed in before it is cleared below, so the coroutine still
				// forces the end of the wave.
				StartCoroutine(CheckForWaveOverRoutine(_skipThisWave));
			} else {
				UpdateNextWave(true);
				PrepareForNextWave(false, false);
				StartWave();
			}
			if (_skipThisWave) {
				_skipThisWave = false;
			}
		}
	}

	private void HandleLoad_BeastSelect() {
		// True is passed as the game-over case, so gizmos and beast weapons are cleaned as well.
		CleanUpAssets(true);
	}

	private void HandleEvent_Beast_Death() {
		EndWaveSpawns();
	}

	private void HandleEvent_Doors_LoadBeastSelect() {
		currentWave = Tutorial_Wave;
	}

	// ******************************
	//     Turn Data Acquisition 
	// ******************************

	// puts the value selected last wave into this wave's "current" spot
	private void SelectCurrentArea() {
		// In story mode the first wave takes firstArea directly instead of the stored nextArea.
		if (isTutorialWave) {
			previousArea = tutorialArea;
			currentArea = tutorialArea;
		} else if (currentWave == First_Wave) {
			previousArea = currentArea;
			currentArea = firstArea;
		} else {
			previousArea = currentArea;
			currentArea = nextArea;
		}
	}

	// chooses an area at random from the current area's options 
	private void SelectNextArea() {
		// A survival area chains to another survival area chosen for the following wave; other
		// areas draw one of their listed next ids at random.
		if (isTutorialWave) {
			nextArea = firstArea;
		} else if(currentArea.areaId == Area.AreaId.Survival) {
			nextArea = AreaManager.instance.GetRandomSurvivalArea(currentWave + 1);
		} else {
			nextArea = AreaManager.instance.GetAreaById(EpicRandom.GetRandomElementOfList(currentArea.nextPossibleAreaIds));
		}
	}

	// ******************************
	//     Clean Up
	// ******************************

	private void CleanUpAssets(bool isGameOver) {
		// Enemies, particles and enemy weapons are cleaned every time; gizmos and beast weapons
		// only at game over.
		EnemyManager.instance.CleanUp(isGameOver);
		ParticleManager.instance.CleanUp();
		WeaponManager.instance.CleanUpEnemyWeapons(isGameOver);

		if (isGameOver) {
			GizmoManager.instance.CleanUp();
			WeaponManager.instance.CleanUpBeastWeapons();
		}
	}

	private void ResetFirstEnemyTracker() {
		_firstEnemyTracker.Clear();
		// Survival leaves the tracker empty, so IsEnemyNew is always false there and no
		// first-sighting delays happen.
		if (GameManager.instance.currentDifficulty != Constants.Difficulty.Survival) {
			FlagFirstEnemiesPerArea(firstArea, Constants.Difficulty.None);
		}
	}

	// recursively flags the appropriate enemies on all encounterable areas
	private void FlagFirstEnemiesPerArea(Area area, Constants.Difficulty highestDifficulty) {
		// Depth first, only the first visit to a type sets its flag. The flag compares the run's
		// difficulty with the branch level using the enum's order.
		foreach (EnemyManager.EnemyType enemyType in area.enemyTypes) {
			if (!_firstEnemyTracker.ContainsKey(enemyType)) {
				bool isFirst = GameManager.instance.currentDifficulty <= highestDifficulty;
				_firstEnemyTracker.Add(enemyType, isFirst);
			} else {
				continue;
			}
		}

		// recurss through next areas if necessary (true unless it's the boss area)
		for (int i = 0; i < area.nextPossibleAreaIds.Count; i++) {
			// This return ends the whole call, so branches listed after a None (past the boss area) or Survival id are
			// not visited.
			if (area.nextPossibleAreaIds[i] == Area.AreaId.None || 
				area.nextPossibleAreaIds[i] == Area.AreaId.Survival)
				return;

			Area nextArea = AreaManager.instance.GetAreaById(area.nextPossibleAreaIds[i]);
			// The first listed branch is checked against Normal and later branches against Hard;
			// the level is not carried down, so each child is judged by its own position only.
			if (i > 0) {
				FlagFirstEnemiesPerArea(nextArea, Constants.Difficulty.Hard);
			} else {
				FlagFirstEnemiesPerArea(nextArea, Constants.Difficulty.Normal);
			}
		}
	}

	private bool IsEnemyNew(EnemyManager.EnemyType enemyType) {
		bool isNew;
		// Types that are not in the tracker count as already seen.
		if (_firstEnemyTracker.TryGetValue(enemyType, out isNew)) {
			return isNew;
		}
		return false;
	}

	private bool CanSpawnMoreOfEnemyType(EnemyManager.EnemyType enemyType) {
		// A cap of -1 means no limit. The count is of live enemies, so a type can spawn again
		// after one of its enemies dies.
		int maxSpawns = EnemyManager.instance.GetMaxSpawnsByType(enemyType);
		return (maxSpawns == -1 || GetEnemyCount(enemyType) < maxSpawns);
	}
}
