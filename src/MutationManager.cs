/*
 * Holds one instance of every Mutation, keyed by its id as an int. InitializeAllMutations builds
 * that lookup. It must run before save data arrives, or the load handler finds no mutations and
 * applies no levels. After a load, saved levels are written onto the instances,
 * onMutationLoadComplete fires and SaveManager is told loading succeeded. Tier access is derived
 * from the count of unlocked mutations, three offered choices are drawn at random from mutations
 * valid for the beast, and icon prefabs are loaded on demand and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class MutationManager : MonoBehaviour
{
    /// <summary>
    /// Selects which sprite GetIconById returns from the icon prefab.
    /// </summary>
    public enum IconStyle
    {
        Max,
        Locked
    }

    /// <summary>
    /// Each five unlocked mutations open the next tier.
    /// </summary>
    public const int Mutations_Needed_Per_Tier = 5;

    public static MutationManager instance
    {
        get { return _instance; }
    }

    public delegate void LoadEvent();
    /// <summary>
    /// Raised after saved levels have been applied, before SaveManager.LoadOk is called.
    /// </summary>
    public static LoadEvent onMutationLoadComplete;

    /// <summary>
    /// Filled in Awake with five rows of eleven rising values. The first row starts at 0.
    /// </summary>
    public List<List<int>> mutationCostMatrix = new List<List<int>>();

    private static MutationManager _instance;

    private Dictionary<int, Mutation> _mutationLookup = new Dictionary<int, Mutation>();
    /// <summary>
    /// Caches each Resources.Load result, including null, so every id is loaded at most once.
    /// </summary>
    private Dictionary<Mutation.MutId, GameObject> _iconLookup = new Dictionary<Mutation.MutId, GameObject>();

    void Awake()
    {
        _instance = this;
        mutationCostMatrix.Add(new List<int>() { 0, 50, 75, 125, 200, 300, 450, 650, 900, 1200, 1550 });
        mutationCostMatrix.Add(new List<int>() { 250, 300, 400, 550, 750, 1000, 1350, 1800, 2350, 3000, 3750 });
        mutationCostMatrix.Add(new List<int>() { 1000, 1050, 1150, 1300, 1500, 1750, 2100, 2550, 3100, 3750, 4500 });
        mutationCostMatrix.Add(new List<int>() { 2500, 2600, 2800, 3100, 3500, 4000, 4650, 5450, 6400, 7500, 8750 });
        mutationCostMatrix.Add(new List<int>() { 5000, 5100, 5300, 5600, 6000, 6500, 7200, 8100, 9200, 10500, 12000 });
        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
    }

    public void InitializeAllMutations()
    {
        // Creates fresh instances, so calling this again discards any levels set on the previous
        // ones.
        List<Mutation> unsortedMutations = new List<Mutation>()
        {
            new MutationDamage(),
            new MutationCooldown(),

            new MutationOrbiter(),
            new MutationOrbiterSlow(),

            new MutationMaxHealthDamage(),
            new MutationMaxHealthCooldown(),

            new MutationCurrentHealth(),
            new MutationKnockback(),

            new MutationSpecialMine(),
            new MutationTimedLightning(),

            new MutationThornSkin(),
            new MutationSpecialScuttlebug(),

            new MutationHitStun(),
            new MutationMaxHealthCrit(),

            new MutationSpecialLightning(),
            new MutationOrbiterPoison(),

            new MutationOrbiterBomb(),
            new MutationTimedWeaknessPool(),

            new MutationComboCrit(),
            new MutationLowHpDamage(),

            new MutationCritMaster(),
            new MutationKillCooldown(),

            new MutationOrbiterSpeed(),
            new MutationOrbiterBouncer(),

            new MutationWormhole(),
            new MutationLowHpShield(),

            new MutationNoComboBreak(),
            new MutationMoreHealthBots(),

            new MutationDamageFromDamage(),
            new MutationSkipWave(),

            new MutationBillOfHealth(),
            new MutationOrbiterMaster(),

            new MutationRampageMaster(),
            new MutationWaveStartShield(),

            new MutationRepeatWave(),
            new MutationCooldownFromDamage(),

            new MutationHitInvincibility(),
            new MutationMaxHpBlast(),

            new MutationNovaBomb(),
        };

        _mutationLookup = CreateMutationLookup(unsortedMutations);
    }

    public Dictionary<int, Mutation> GetAllMutations()
    {
        return _mutationLookup;
    }

    public Mutation GetMutationById(Mutation.MutId mutationId)
    {
        Mutation mutation = null;
        // Returns null for ids not in the lookup, including every id before initialization.
        _mutationLookup.TryGetValue((int)mutationId, out mutation);
        return mutation;
    }

    private Dictionary<int, Mutation> CreateMutationLookup(List<Mutation> unsortedMutations)
    {
        Dictionary<int, Mutation> mutationLookup = new Dictionary<int, Mutation>();

        for (int x = 0; x < unsortedMutations.Count; x++)
        {
            Mutation mutation = unsortedMutations[x];
            // A later mutation with the same id overwrites an earlier one.
            mutationLookup[(int)mutation.mutId] = mutation;
        }

        PrintMissingMutations(mutationLookup);

        return mutationLookup;
    }

    private void PrintMissingMutations(Dictionary<int, Mutation> mutations)
    {
        System.Array values = System.Enum.GetValues(typeof(Mutation.MutId));

        for (int x = 0; x < values.Length; x++)
        {
            object value = values.GetValue(x);

            // The value -1 is skipped and never reported as missing.
            if ((int)value == -1)
            {
                continue;
            }

            try
            {
                // Reading a missing key throws KeyNotFoundException, which is what turns an absent
                // id into the warning below. Present entries are written back unchanged.
                mutations[(int)value] = mutations[(int)value];
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                Debug.LogWarning("WARNING: Possible missing Mutation definition for '" + (Mutation.MutId)(int)value + "'");
            }
        }
    }
    
    /// <summary>
    /// Although a "highest buyable mutation" shows up even for new save files, this value is not zero-based.
    /// </summary>
    public int GetHighestBuyableMutationTier()
    {
        int unlockedMutationCount = GetUnlockedMutationCount();
        // With 0 unlocked, the tier is 1. With 7 it is 1 + 1 = 2, and with 10 it is 3.
        return 1 + Mathf.FloorToInt((float) unlockedMutationCount / Mutations_Needed_Per_Tier);
    }

    /// <summary>
    /// For a given tier, returns the number of mutations that need to be unlocked in order to access it.
    /// For example, tier 4 requires 15 unlocked mutations in order to access it.
    /// </summary>
    public int GetMutationsNeededToAccessTier(int tier)
    {
        // Tier 0 and tier 1 always need nothing. A negative tier gives a negative total and also
        // returns 0.
        if (tier == 0)
        {
            return 0;
        }

        int unlockedMutationCount = GetUnlockedMutationCount();
        // For tier 4 the total is 15. With 12 unlocked this returns 3, and with 15 or more it
        // returns 0.
        int total = (Mutations_Needed_Per_Tier * (tier - 1));

        if (total > unlockedMutationCount)
        {
            return (total) - unlockedMutationCount;
        }

        return 0;
    }

    public List<Mutation> GetMutationChoices()
    {
        return GetMutationChoices(new List<Mutation>());
    }
    public List<Mutation> GetMutationChoices(List<Mutation> exclusionList)
    {
        // After the mutation-choice phase, no choices are offered.
        if (WaveManager.instance.isPastMutationChoices)
        {
            return new List<Mutation>();
        }

        int choices = 3;
        List<Mutation> validChoices = new List<Mutation>();
        List<Mutation> forcedChoices = new List<Mutation>();
        List<Mutation> finalChoices = new List<Mutation>();

        if (WaveManager.instance.isFinalWave == true)
        {
            // On the final wave, these two are excluded by adding them to the caller's list, so
            // that list is changed.
            exclusionList.Add(GetMutationById(Mutation.MutId.SkipWave));
            exclusionList.Add(GetMutationById(Mutation.MutId.RepeatWave));
        }

        foreach (Mutation mutation in _mutationLookup.Values)
        {
            //make this mutation Forced
            if (EpicDebug.Force_Mutation != null && mutation.mutId == EpicDebug.Force_Mutation && !mutation.isActive)
            {
                forcedChoices.Add(mutation);
            }
            //regular mutation
            else if (mutation.IsValidForBeast() && !exclusionList.Contains(mutation))
            {
                validChoices.Add(mutation);
            }
        }

        // Each pick is removed from its source list, so a single call never offers the same
        // mutation twice.
        for (int x = 1; x <= choices; x++)
        {
            //Choice forced or random?
            if (forcedChoices.Count > 0)
            {
                finalChoices.Add(forcedChoices[0]);
                forcedChoices.RemoveAt(0);
            }
            else
            {
                int randomIndex = EpicRandom.Range(0, validChoices.Count - 1);
                finalChoices.Add(validChoices[randomIndex]);
                validChoices.RemoveAt(randomIndex);
            }
        }

        for (int x = 0; x < finalChoices.Count; x++)
        {
            // Loads the chosen mutations' assets ahead of time so they can be shown in the preview
            // layers.
            finalChoices[x].PoolMutationAssets(); //For future preview loaders!
        }

        return finalChoices;
    }

    public int GetMutationChoicePoolCount()
    {
        // Counts only IsValidForBeast. It ignores exclusion lists and the final-wave rule used by
        // GetMutationChoices.
        return _mutationLookup.Values.Where(x => x.IsValidForBeast()).ToList().Count;
    }

    public Dictionary<int, int> GetMutationLevelDict()
    {
        Dictionary<int, int> mutationLevels = new Dictionary<int, int>();

        foreach (Mutation mutation in GetAllMutations().Values)
        {
            // Uses Add, which works because the lookup's keys are already unique ids.
            mutationLevels.Add((int)mutation.mutId, mutation.currentLevel);
        }

        return mutationLevels;
    }

    public int GetUnlockedMutationCount()
    {
        int unlockedCount = 0;
        foreach (Mutation mutation in _mutationLookup.Values)
        {
            // A mutation counts once its level is above zero, except those in shop tier 0, which
            // never count.
            if (mutation.currentLevel > 0 && mutation.shopTier != 0)
            {
                unlockedCount++;
            }
        }

        return unlockedCount;
    }

    private void MarkAllMutationsAsInactive()
    {
        foreach (Mutation mutation in _mutationLookup.Values)
        {
            mutation.isActive = false;
        }
    }

    public bool IsTierFullyUpgraded(int tier)
    {
        List<Mutation> tieredMutations = _mutationLookup.Values.Where(x => x.shopTier == tier).ToList();
        int maxCount = tieredMutations.Where(x => x.currentLevel == x.maxLevel).Count();

        // A tier with no mutations gives 0 == 0 and reports as fully upgraded.
        return tieredMutations.Count == maxCount;
    }

    void HandleEvent_GameManager_EndGameCleanup()
    {
        // Ending a game deactivates every mutation but keeps its level.
        MarkAllMutationsAsInactive();
    }

    void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        // Saved ids with no matching mutation are skipped. Mutations missing from the save keep
        // their current level.
        foreach (int mutationId in saveBlob.mutationLevels.Keys)
        {
            Mutation mutation = GetMutationById((Mutation.MutId) mutationId);
            if (mutation == null)
            {
                continue;
            }

            mutation.currentLevel = saveBlob.mutationLevels[mutationId];
        }

        if (onMutationLoadComplete != null)
        {
            onMutationLoadComplete();
        }

        SaveManager.instance.LoadOk();
    }

    public Sprite GetIconById(Mutation.MutId mutationId, IconStyle style)
    {
        GameObject iconObject;
        if (!_iconLookup.TryGetValue(mutationId, out iconObject))
        {
            // MutId.SkipWave loads "MutationIcons/MutationIconSkipWave".
            iconObject = Resources.Load<GameObject>("MutationIcons/MutationIcon" + mutationId);
            _iconLookup[mutationId] = iconObject;
        }

        // A missing prefab is cached as null, so later calls log again without reloading.
        if (iconObject == null)
        {
            Debug.LogError("Mutation icon missing: " + mutationId);
            return null;
        }
        // Requires a _MutationIcon component on the prefab. Unknown styles return null.
        _MutationIcon icon = iconObject.GetComponent<_MutationIcon>();

        switch (style)
        {
            case IconStyle.Max:
                return icon.iconMax;
            case IconStyle.Locked:
                return icon.iconLocked;
            default:
                return null;
        }
    }
}
