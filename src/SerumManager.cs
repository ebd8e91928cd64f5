using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that holds every serum keyed by its int SerumId, restores the owned counts from the
/// save and makes each serum usable again when a wave starts.
/// </summary>
public class SerumManager : MonoBehaviour
{
    public static SerumManager instance
    {
        get { return _instance; }
    }

    private static SerumManager _instance;

    private Dictionary<int, Serum> _serumLookup = new Dictionary<int, Serum>();

    void Awake()
    {
        _instance = this;
        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
        WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
    }

    /// <summary>
    /// Must run before save data loads, because the save blob's default inventory lists these
    /// serums.
    /// </summary>
    public void InitializeAllSerums()
    {
        List<Serum> unsortedSerums = new List<Serum>()
        {
            new SerumHeal(),
            new SerumStrength(),
            new SerumReroll(),
        };

        _serumLookup = new Dictionary<int, Serum>();
        foreach (Serum serum in unsortedSerums)
        {
            _serumLookup[(int)serum.serumId] = serum;
        }
    }

    public Dictionary<int, Serum> GetAllSerums()
    {
        return _serumLookup;
    }

    public Serum GetSerumById(Serum.SerumId serumId)
    {
        Serum serum = null;
        _serumLookup.TryGetValue((int)serumId, out serum);
        return serum;
    }

    void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        // Saved ids with no serum are skipped.
        foreach (KeyValuePair<int, int> item in saveBlob.serumInventory)
        {
            Serum serum = GetSerumById((Serum.SerumId)item.Key);
            if (serum == null)
            {
                continue;
            }

            serum.inventoryCount = item.Value;
        }

        SaveManager.instance.LoadOk();
    }

    void HandleEvent_WaveManager_WaveStart(int wave)
    {
        foreach (Serum serum in _serumLookup.Values)
        {
            serum.wasUsedThisWave = false;
        }
    }
}
