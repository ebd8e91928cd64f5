using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class AreaManager : MonoBehaviour
{
	// Constants
	public const string First_Area_Name = "Containment";
	private const int Early_Insane_Waves = 3;

	// The _areaLookup dictionary for fast area searching.
	private Dictionary<Area.AreaId, Area> _areaLookup;

	// Private references only for internal use (static info)
	private static AreaManager _instance;

	// Static accessor properties
	public static AreaManager instance
	{
		// This stays null until Awake has run on some instance. Any later instance that wakes up
		// replaces the reference.
		get { return _instance; }
	}

	// Get a specific area from its Id. Useful for jumping around the boss waves at the end of a run.
	public Area GetAreaById(Area.AreaId areaId)
	{
		Area area;
		// Returns null when the id isn't known. This includes Survival, the None entry the final
		// round points to, and any call made before BuildAreas has run.
		return _areaLookup.TryGetValue(areaId, out area) ? area : null;
	}

	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		_instance = this;
	}

	// Some enemies are loaded before other stuff starts to get created.
	public void LoadStandardAssets()
	{
		// We always need to pool at least 1 health drop, since enemies can spawn randomly from any map
		EnemyManager.instance.CreateEnemyPool(EnemyManager.EnemyType.Health, 1);

		// If not on easy mode, also pool possible bombs/tracking missiles
		if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal)
		{
			// Bombs, tracking missiles and upgrade effects are only pooled on non-Normal
			// difficulty. Normal never gets them.
			StatusEffectManager.instance.PoolUpgradeEffects();
			EnemyManager.instance.CreateEnemyPool(EnemyManager.EnemyType.Bomb, 1);
			WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.TrackingMissile, 1);
		}
	}

	// Load all assets associated with an area
	public void LoadAreaAssets(Area area)
	{
		// No matter what, must create hearts and the power ready effect
		ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.Hearts, 1);
		ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.PowerReady, 1);

		// Insane mode
		if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal)
		{
			// This check matches the one in LoadStandardAssets, so both follow the same difficulty
			// rule.
			ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.TreasureExplosion, 1);
		}

		// For enemy testing, we might add something extra
		if (EpicDebug.Test_Enemy != null)
		{
			// The cast assumes Test_Enemy holds a value that maps onto EnemyType.
			EnemyManager.instance.CreateEnemyPool((EnemyManager.EnemyType) EpicDebug.Test_Enemy, 1);
		}
			
		// Figure out the sum of all the weights
		float weightSum = area.spawnWeights.Sum();

		// Create pools for all the enemy types
		for (int i = 0; i < area.enemyTypes.Count; i++)
		{
			// default to half of the max burst, but use it to determine the minimum size based on percentage of weight
			float weightPercent = area.spawnWeights[i] / weightSum;
			// Each enemy type gets a pool of about half the max burst, scaled by its share of the
			// total weight, and never fewer than one. For example, Foundry1Hard has weights
			// 100,30,50,25 (sum 205) and maxBurstSize 12, so Guard gets
			// ceil(0.5*12*100/205)=ceil(2.93)=3 and Teleport gets
			// ceil(0.5*12*25/205)=ceil(0.73)=1.
			int minPoolSize = Mathf.Max(1, Mathf.CeilToInt(0.5f * area.maxBurstSize * weightPercent));

			// The index walks spawnWeights and enemyTypes together, so the two lists must have the
			// same length and order. A shorter spawnWeights list throws here.
			EnemyManager.instance.CreateEnemyPool(area.enemyTypes[i], minPoolSize);
		}
	}

	// Randomize the pairing of the boss waves, to make a new game+.
	public void RandomizeOneEnemyPerArea()
	{
		// The final boss round and the tutorial are skipped. Every other area gets exactly one of
		// its enemy slots replaced.
		foreach (var area in _areaLookup.Values)
		{
			// Skip tutorial and the final boss round always
			if (area.areaId == Area.AreaId.Tutorial ||
				area.areaId == Area.AreaId.Roof2All)
			{
				continue;
			}

			// Need to find an enemy that isn't already present
			EnemyManager.EnemyType newEnemy;
			// This loop only ends once the draw returns a type the area doesn't already have. If
			// every non-Guard type in rangeList is already in the area, it never ends.
			do
			{
				// Figure out the list of possible enemies to select, depending on the wave
				var rangeList = area.wave > Early_Insane_Waves
					? EnemyManager.instance.allSpawnableEnemies
					: EnemyManager.instance.GetEarlyInsaneEnemies();

				// Call epic random include with a list of things to exclude (so guards are never picked here)
				var excludeList = new List<EnemyManager.EnemyType>() {EnemyManager.EnemyType.Guard};

				// The exclude list is rebuilt on each pass and only ever holds Guard. Types
				// already in the area are turned away by the while check instead.
				newEnemy = EpicRandom.GetRandomElementOfList(rangeList, excludeList);
			} while (area.enemyTypes.Contains(newEnemy));

			// Get a random index from the enemyType list, replace the type and the weight.
			int randomIndex = EpicRandom.Range(0, area.enemyTypes.Count - 1);
			// This changes the shared Area objects held in _areaLookup, so every later lookup sees
			// the new enemy. The change stays until BuildAreas runs again.
			area.enemyTypes[randomIndex] = newEnemy;
			// The new weight is rolled on its own and has no link to the weight it replaces.
			area.spawnWeights[randomIndex] = EpicRandom.Range(30, 100); // Just roll a random number from 30 - 100
		}
	}

	// Gets a randomized area for random survival mode. These areas are not cached.
	public Area GetRandomSurvivalArea(int wave)
	{
		// Expand as needed, but we need to budget either the data in this file, the weapon, the support ships, the music, and many required audio clips
		// Note that the music is streamed, so disk access isn't a big concern, even though we need a separate music loop without the solo
		// Music loop has been done. We have asset bundles, so we have plenty of audio data space now.
		var newSurvivalArea = new Area();
		// Every survival area shares this name and the Survival id. It is never added to
		// _areaLookup, so GetAreaById can't find it.
		newSurvivalArea.name = "The Randlands";
		newSurvivalArea.areaId = Area.AreaId.Survival;
		newSurvivalArea.wave = wave;
		// The map is picked at random from every MapId value.
		newSurvivalArea.mapId = EpicRandom.GetRandomEnum<MapManager.MapId>();

		// Early enemies should get a sort of tiny starter deck, that is, they start with 3 enemy slots, and then as you get
		// later and later, they get a random deck of 4
		int enemyCount = wave >= 6 ? 4 : 3;
		// Note that this cutoff is wave >= 4, while RandomizeOneEnemyPerArea switches to the full
		// list only for waves above 3. The two give the same result for whole-number waves.
		var rangeList = wave >= 4 ? EnemyManager.instance.allSpawnableEnemies : EnemyManager.instance.GetEarlyInsaneEnemies();

		// Insane exclusions
		var newEnemyExcludes = wave >= 9 ? EnemyManager.instance.GetLateSurvivalEnemyExcludes() : new List<EnemyManager.EnemyType>();

		newSurvivalArea.enemyTypes.Clear();
		newSurvivalArea.spawnWeights.Clear();

		// Fill in the enemy choices and weights
		for (int i = 0; i < enemyCount; ++i)
		{
			EnemyManager.EnemyType newEnemyType;

			// Waves 1 to 3 hand-pick the first slot or two so the opening waves stay predictable.
			// Only the slots left over are drawn at random.
			if (wave == 1 && i == 0)
			{
				newEnemyType = EnemyManager.EnemyType.Guard;
			}
			else if (wave == 1 && i == 1)
			{
				newEnemyType = EnemyManager.EnemyType.Heavy;
			}
			else if (wave == 2 && i == 0)
			{
				newEnemyType = EnemyManager.EnemyType.Heavy;
			}
			else if (wave == 2 && i == 1)
			{
				newEnemyType = EnemyManager.EnemyType.Stutter;
			}
			else if (wave == 3 && i == 0)
			{
				newEnemyType = EnemyManager.EnemyType.Monkakazi;
			}
			else
			{
				newEnemyType = EpicRandom.GetRandomElementOfList(rangeList, newEnemyExcludes);
			}

			// Add and clean up
			newSurvivalArea.enemyTypes.Add(newEnemyType);
			// Each chosen type is added to the excludes, so later random draws in this area can't
			// repeat it. The fixed picks for waves 1 to 3 are added the same way.
			newEnemyExcludes.Add(newEnemyType);

			// Weight should be high ish
			newSurvivalArea.spawnWeights.Add(EpicRandom.Range(20, 100));
		}

		// Early waves should be easier, and later ones way harder, as all other insane rounds are
		newSurvivalArea.minBurstSize = EpicRandom.Range(5 + wave / 5, 7 + wave / 4);
		newSurvivalArea.maxBurstSize = EpicRandom.Range(8 + wave / 3, 10 + wave / 3);
		// The burst delays shrink as the wave number grows, and the clamp sets a floor. For
		// example, at wave 40 the min delay roll falls to the range -0.1 to 0.1 and is clamped to
		// 0.4. The max delay only reaches its 0.7 floor much later, around wave 100.
		newSurvivalArea.minBurstDelay = Mathf.Clamp(EpicRandom.Range(0.9f - wave / 40.0f, 1.1f - wave / 40.0f), 0.4f, 1.1f);
		newSurvivalArea.maxBurstDelay = Mathf.Clamp(EpicRandom.Range(1.75f - wave / 80.0f, 2.2f - wave / 80.0f), 0.7f, 2.2f);

		// Survival only ever leads into another survival area
		newSurvivalArea.nextPossibleAreaIds = new List<Area.AreaId>() { Area.AreaId.Survival };

		// New reference, done
		return newSurvivalArea;
	}

	// Prepare all of our areas, and organize them in dictionaries so we
	// don't have to do any searching later on.
	public void BuildAreas()
	{
		// Build a list of final areas, add verification, and then build a dictionary for direct lookup
		var allAreas = new List<Area>();

		// --AREA 0--
		// Containment
		var area = new Area();
		area.name = First_Area_Name;

		// Tutorial, doesn't really get cool area names
		area.wave = 0;
		area.areaId = Area.AreaId.Tutorial;
		area.mapId = MapManager.MapId.BeastBin;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Scientist,
			EnemyManager.EnemyType.TutorialUL,
			EnemyManager.EnemyType.TutorialLL,
			EnemyManager.EnemyType.TutorialLR,
			EnemyManager.EnemyType.TutorialUR,
			EnemyManager.EnemyType.TutorialDestroyed
		};
		// The tutorial weights are all zero and its burst sizes are zero. Its enemies come in some
		// way other than the weighted bursts.
		area.spawnWeights = new List<int>()
		{
			0, 0, 0, 0, 0, 0
		};
		area.minBurstSize = 0;
		area.maxBurstSize = 0;
		area.minBurstDelay = 0;
		area.maxBurstDelay = 0;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			// Wave 1
			Area.AreaId.BeastBinEasy,
			Area.AreaId.BeastBinHard,
			Area.AreaId.BeastBinInsane
		};
		allAreas.Add(area);

		area = new Area();
		area.name = First_Area_Name;
		area.wave = 1;
		area.areaId = Area.AreaId.BeastBinEasy;
		area.mapId = MapManager.MapId.BeastBin;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard
		};
		area.spawnWeights = new List<int>()
		{
			100
		};
		area.minBurstSize = 5;
		area.maxBurstSize = 10;
		area.minBurstDelay = 0.50f;
		area.maxBurstDelay = 1.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Dorms1Easy
		};
		allAreas.Add(area);

		// --AREA 1--
		area = new Area();
		area.name = First_Area_Name;  // Still good
		area.wave = 1;
		area.areaId = Area.AreaId.BeastBinHard;
		area.mapId = MapManager.MapId.BeastBin;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Stutter
		};
		area.spawnWeights = new List<int>()
		{
			100, 40
		};
		area.minBurstSize = 6;
		area.maxBurstSize = 9;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Dorms1Hard,
			Area.AreaId.Foundry1Hard
		};
		allAreas.Add(area);

		// --AREA 2--
		area = new Area();
		area.name = First_Area_Name;  // Still good
		area.wave = 1;
		area.areaId = Area.AreaId.BeastBinInsane;
		area.mapId = MapManager.MapId.BeastBin;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Monkakazi,
			EnemyManager.EnemyType.Heavy
		};
		area.spawnWeights = new List<int>()
		{
			100, 40, 40
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 10;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Dorms1Hard,
			Area.AreaId.Foundry1Hard
		};
		allAreas.Add(area);

		// --AREA 3--
		area = new Area();
		area.name = "Robo-Dorms 1";
		area.wave = 2;
		area.areaId = Area.AreaId.Dorms1Easy;
		area.mapId = MapManager.MapId.Dorms;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy
		};
		area.spawnWeights = new List<int>()
		{
			100, 20
		};
		area.minBurstSize = 6;
		area.maxBurstSize = 9;
		area.minBurstDelay = 1.50f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Dorms2Easy
		};
		allAreas.Add(area);

		// --AREA 4--
		area = new Area();
		area.name = "Robo-Dorms 2";
		area.wave = 3;
		area.areaId = Area.AreaId.Dorms2Easy;
		area.mapId = MapManager.MapId.Dorms;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.Stutter
		};
		area.spawnWeights = new List<int>()
		{
			100, 35, 35
		};
		area.minBurstSize = 6;
		area.maxBurstSize = 9;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Garden1Easy
		};
		allAreas.Add(area);

		// --AREA 5--
		area = new Area();
		area.name = "Robo-Dorms 1";
		area.wave = 2;
		area.areaId = Area.AreaId.Dorms1Hard;
		area.mapId = MapManager.MapId.Dorms;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.Stutter
		};
		area.spawnWeights = new List<int>()
		{
			100, 50, 50
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 11;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Dorms2Hard
		};
		allAreas.Add(area);

		// --AREA 6--
		area = new Area();
		area.name = "Robo-Dorms 2";
		area.wave = 3;
		area.areaId = Area.AreaId.Dorms2Hard;
		area.mapId = MapManager.MapId.Dorms;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.Stutter,
			EnemyManager.EnemyType.DropIn
		};
		area.spawnWeights = new List<int>()
		{
			100, 40, 40, 40
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 12;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Garden1Hard,
			Area.AreaId.Hive1Hard,
			Area.AreaId.Crates1Hard
		};
		allAreas.Add(area);

		// --AREA 7--
		area = new Area();
		area.name = "Foundry 1";
		area.wave = 2;
		area.areaId = Area.AreaId.Foundry1Hard;
		area.mapId = MapManager.MapId.Foundry;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Chopper,
			EnemyManager.EnemyType.Teleport
		};
		area.spawnWeights = new List<int>()
		{
			100, 30, 50, 25
		};
		area.minBurstSize = 8;
		area.maxBurstSize = 12;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Foundry2Hard
		};
		allAreas.Add(area);

		// --AREA 8--
		area = new Area();
		area.name = "Foundry 2";
		area.wave = 3;
		area.areaId = Area.AreaId.Foundry2Hard;
		area.mapId = MapManager.MapId.Foundry;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Teleport,
			EnemyManager.EnemyType.MissileShuttle
		};
		area.spawnWeights = new List<int>()
		{
			100, 50, 25, 25
		};
		area.minBurstSize = 8;
		area.maxBurstSize = 12;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Garden1Hard,
			Area.AreaId.Hive1Hard,
			Area.AreaId.Crates1Hard
		};
		allAreas.Add(area);

		// --AREA 9--
		area = new Area();
		area.name = "Garden 1";
		area.wave = 4;
		area.areaId = Area.AreaId.Garden1Easy;
		area.mapId = MapManager.MapId.Garden;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn
		};
		area.spawnWeights = new List<int>()
		{
			100, 75, 75
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 10;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Garden2Easy
		};
		allAreas.Add(area);

		// --AREA 10--
		area = new Area();
		area.name = "Garden 2";
		area.wave = 5;
		area.areaId = Area.AreaId.Garden2Easy;
		area.mapId = MapManager.MapId.Garden;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Spawn
		};
		area.spawnWeights = new List<int>()
		{
			100, 90, 90, 50
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 10;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor1Easy
		};
		allAreas.Add(area);

		// --AREA 11--
		area = new Area();
		area.name = "Garden 1";
		area.wave = 4;
		area.areaId = Area.AreaId.Garden1Hard;
		area.mapId = MapManager.MapId.Garden;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Monkakazi
		};
		area.spawnWeights = new List<int>()
		{
			75, 75, 100
		};
		area.minBurstSize = 8;
		area.maxBurstSize = 13;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Garden2Hard
		};
		allAreas.Add(area);

		// --AREA 12--
		area = new Area();
		area.name = "Garden 2";
		area.wave = 5;
		area.areaId = Area.AreaId.Garden2Hard;
		area.mapId = MapManager.MapId.Garden;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Monkakazi,
			EnemyManager.EnemyType.Spawn
		};
		area.spawnWeights = new List<int>()
		{
			90, 90, 75, 50
		};
		area.minBurstSize = 8;
		area.maxBurstSize = 13;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor1Hard,
			Area.AreaId.Command1Hard
		};
		allAreas.Add(area);

		// --AREA 13--
		area = new Area();
		area.name = "Hive 1";
		area.wave = 4;
		area.areaId = Area.AreaId.Hive1Hard;
		area.mapId = MapManager.MapId.Hive;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Hatchling,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Heavy
		};
		area.spawnWeights = new List<int>()
		{
			200, 50, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 14;
		area.minBurstDelay = 0.75f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Hive2Hard
		};
		allAreas.Add(area);

		// --AREA 14--
		area = new Area();
		area.name = "Hive 2";
		area.wave = 5;
		area.areaId = Area.AreaId.Hive2Hard;
		area.mapId = MapManager.MapId.Hive;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Hatchling,
			EnemyManager.EnemyType.Spawn,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn
		};
		area.spawnWeights = new List<int>()
		{
			200, 70, 50, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 15;
		area.minBurstDelay = 0.75f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor1Hard,
			Area.AreaId.Command1Hard
		};
		allAreas.Add(area);

		// --AREA 15--
		area = new Area();
		area.name = "Storage 1";
		area.wave = 4;
		area.areaId = Area.AreaId.Crates1Hard;
		area.mapId = MapManager.MapId.Crates;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Lance,
			EnemyManager.EnemyType.Spawn
		};
		area.spawnWeights = new List<int>()
		{
			100, 100, 50
		};
		area.minBurstSize = 8;
		area.maxBurstSize = 13;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Crates2Hard
		};
		allAreas.Add(area);

		// --AREA 16--
		area = new Area();
		area.name = "Storage 2";
		area.wave = 5;
		area.areaId = Area.AreaId.Crates2Hard;
		area.mapId = MapManager.MapId.Crates;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Lance,
			EnemyManager.EnemyType.Spawn,
			EnemyManager.EnemyType.DropInProjectile
		};
		area.spawnWeights = new List<int>()
		{
			100, 100, 75, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 15;
		area.minBurstDelay = 0.75f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor1Hard,
			Area.AreaId.Command1Hard
		};
		allAreas.Add(area);

		// --AREA 17--
		area = new Area();
		area.name = "Reactor 1";
		area.wave = 6;
		area.areaId = Area.AreaId.Reactor1Easy;
		area.mapId = MapManager.MapId.Reactor;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Chopper,
			EnemyManager.EnemyType.Heavy
		};
		area.spawnWeights = new List<int>()
		{
			100, 50, 35
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 10;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor2Easy
		};
		allAreas.Add(area);

		// --AREA 18--
		area = new Area();
		area.name = "Reactor 2";
		area.wave = 7;
		area.areaId = Area.AreaId.Reactor2Easy;
		area.mapId = MapManager.MapId.Reactor;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Chopper,
			EnemyManager.EnemyType.Reanimator,
			EnemyManager.EnemyType.Heavy
		};
		area.spawnWeights = new List<int>()
		{
			100, 75, 50, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 12;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Roof1Easy
		};
		allAreas.Add(area);

		// --AREA 19--
		area = new Area();
		area.name = "Reactor 1";
		area.wave = 6;
		area.areaId = Area.AreaId.Reactor1Hard;
		area.mapId = MapManager.MapId.Reactor;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Chopper,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.Reanimator
		};
		area.spawnWeights = new List<int>()
		{
			100, 50, 35
		};
		area.minBurstSize = 7;
		area.maxBurstSize = 10;
		area.minBurstDelay = 0.75f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Reactor2Hard
		};
		allAreas.Add(area);

		// --AREA 20--
		area = new Area();
		area.name = "Reactor 2";
		area.wave = 7;
		area.areaId = Area.AreaId.Reactor2Hard;
		area.mapId = MapManager.MapId.Reactor;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Chopper,
			EnemyManager.EnemyType.Reanimator,
			EnemyManager.EnemyType.Manta
		};
		area.spawnWeights = new List<int>()
		{
			100, 75, 50, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 12;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.25f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Roof1Hard
		};
		allAreas.Add(area);

		// --AREA 21--
		area = new Area();
		area.name = "Bridge 1";
		area.wave = 6;
		area.areaId = Area.AreaId.Command1Hard;
		area.mapId = MapManager.MapId.Command;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Lance,
			EnemyManager.EnemyType.Teleport,
			EnemyManager.EnemyType.Manta
		};
		area.spawnWeights = new List<int>()
		{
			70, 100, 20
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 15;
		area.minBurstDelay = 1.25f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Command2Hard
		};
		allAreas.Add(area);

		// --AREA 22--
		area = new Area();
		area.name = "Bridge 2";
		area.wave = 7;
		area.areaId = Area.AreaId.Command2Hard;
		area.mapId = MapManager.MapId.Command;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Lance,
			EnemyManager.EnemyType.Teleport,
			EnemyManager.EnemyType.Manta,
			EnemyManager.EnemyType.Projectile
		};
		area.spawnWeights = new List<int>()
		{
			100, 100, 25, 25
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 15;
		area.minBurstDelay = 1.00f;
		area.maxBurstDelay = 2.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Roof1Hard
		};
		allAreas.Add(area);

		// --AREA 23--
		area = new Area();
		area.name = "Ascension";
		area.wave = 8;
		area.areaId = Area.AreaId.Roof1Easy;
		area.mapId = MapManager.MapId.Roof;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Guard,
			EnemyManager.EnemyType.Stutter,
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.Projectile
		};
		area.spawnWeights = new List<int>()
		{
			70, 90, 100, 40
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 13;
		area.minBurstDelay = 0.75f;
		area.maxBurstDelay = 1.80f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Roof2All
		};
		allAreas.Add(area);

		// --AREA 24--
		area = new Area();
		area.name = "Ascension";
		area.wave = 8;
		area.areaId = Area.AreaId.Roof1Hard;
		area.mapId = MapManager.MapId.Roof;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.Heavy,
			EnemyManager.EnemyType.DropIn,
			EnemyManager.EnemyType.Projectile,
			EnemyManager.EnemyType.Bomber
		};
		area.spawnWeights = new List<int>()
		{
			70, 100, 60, 50
		};
		area.minBurstSize = 9;
		area.maxBurstSize = 14;
		area.minBurstDelay = 0.70f;
		area.maxBurstDelay = 1.75f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.Roof2All
		};
		allAreas.Add(area);

		// --AREA 25--
		area = new Area();
		area.name = "Liberation";
		area.wave = 9;
		area.areaId = Area.AreaId.Roof2All;
		area.mapId = MapManager.MapId.Roof;
		area.enemyTypes = new List<EnemyManager.EnemyType>()
		{
			EnemyManager.EnemyType.FinalBoss
		};
		area.spawnWeights = new List<int>()
		{
			100
		};
		area.minBurstSize = 1;
		area.maxBurstSize = 1;
		area.minBurstDelay = 0.00f;
		area.maxBurstDelay = 0.00f;
		area.nextPossibleAreaIds = new List<Area.AreaId>()
		{
			Area.AreaId.None
		};
		allAreas.Add(area);

		// Validate data, add to dictionary
		var areaDict = new Dictionary<Area.AreaId, Area>();
		// VerifyData runs on every area, including any duplicates. When an id appears twice, the
		// first one wins and later ones are only logged.
		foreach (Area nextArea in allAreas)
		{
			nextArea.VerifyData();
			if (!areaDict.ContainsKey(nextArea.areaId))
			{
				areaDict[nextArea.areaId] = nextArea;
			}
			else
			{
				Debug.LogError("Duplicate areaId found: " + nextArea.areaId);
			}
		}

		// Save off to lookups
		_areaLookup = areaDict;
	}
}
