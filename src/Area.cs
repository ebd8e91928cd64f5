/*
 * Holds one area's spawning settings: which enemy types appear and how they are weighted, the
 * range for each burst's size and delay, the wave number, and which areas may follow. The getters
 * draw each burst's size and delay from their ranges, and VerifyData reports fields left at their
 * defaults or inconsistent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Area
{
    public enum AreaId
    {
        None,
        Tutorial,
        BeastBinEasy,
        Dorms1Easy,
        Dorms2Easy,
        Foundry1Hard,
        Foundry2Hard,
        Reactor1Easy,
        Reactor2Easy,
        Hive1Hard,
        Hive2Hard,
        Crates1Hard,
        Crates2Hard,
        Garden1Easy,
        Garden2Easy,
        Command1Hard,
        Command2Hard,
        Roof1Easy,
        Roof2All,
        Roof1Hard,
        BeastBinHard,
        BeastBinInsane,
        Dorms1Hard,
        Dorms2Hard,
        Garden1Hard,
        Garden2Hard,
        Reactor1Hard,
        Reactor2Hard,
        Survival
    };

    public AreaId areaId;
    public MapManager.MapId mapId;
    /// <summary>
    /// -1 marks the wave as unset, and VerifyData reports it.
    /// </summary>
    public int wave = -1;
    public string name = "Name missing!";
    public List<EnemyManager.EnemyType> enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard };
    /// <summary>
    /// Each weight pairs by index with an entry in enemyTypes, so both lists must have the same
    /// length.
    /// </summary>
    public List<int> spawnWeights = new List<int>() { 1 };
    public int minBurstSize = 5;
    public int maxBurstSize = 10;
    public float minBurstDelay = 0.5f;
    public float maxBurstDelay = 2f;

    public List<AreaId> nextPossibleAreaIds = new List<AreaId>() { AreaId.None };

    public int GetNextBurstSize()
    {
        return EpicRandom.Range(minBurstSize, maxBurstSize);
    }


    public float GetNextBurstDelay()
    {
        return EpicRandom.Range(minBurstDelay, maxBurstDelay);
    }

    /// <summary>
    /// Errors are only logged, not thrown or corrected, and every check runs even after one fails.
    /// </summary>
    public void VerifyData()
    {
        if (areaId == AreaId.None)
        {
            Debug.LogError("WaveId has not been set for wave " + name);
        }
        if (wave == -1)
        {
            Debug.LogError("Wave not defined for " + areaId);
        }
        if (enemyTypes.Count < 1)
        {
            Debug.LogError("Wave enemies not defined for " + areaId);
        }
        if (enemyTypes.Count != spawnWeights.Count)
        {
            Debug.LogError("Wave enemy list length mismatch for " + areaId);
        }
        // Equal minimum and maximum values pass this check and give a fixed range.
        if (minBurstSize > maxBurstSize)
        {
            Debug.LogError("Invalid burstSize values for " + areaId);
        }
        if (minBurstDelay > maxBurstDelay)
        {
            Debug.LogError("Invalid burstDelay values for " + areaId);
        }
    }
}
