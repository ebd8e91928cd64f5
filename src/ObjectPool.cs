using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of each prefab for reuse. Spawn takes a copy from the prefab's pool (or
/// makes a new one when the pool is empty) and activates it; Recycle deactivates it and puts it
/// back. A pool is made on a prefab's first use, so every copy Spawn hands out can be recycled.
/// Recycling an object that no pool made destroys it.
/// </summary>
public static class ObjectPool
{
    /// <summary>
    /// prefab - the inactive copies ready to spawn
    /// </summary>
    private static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// copy - its prefab, for every copy a pool made, spawned or not
    /// </summary>
    private static Dictionary<GameObject, GameObject> _copyPrefabs = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Does nothing when the prefab already has a pool.
    /// </summary>
    public static void CreatePool(GameObject prefab, int size)
    {
        if (_pools.ContainsKey(prefab)) return;

        CreateOrAdjustPool(prefab, size, true);
    }

    /// <summary>
    /// Makes copies until size are ready to spawn. With onlyGrow false, ready copies beyond size are
    /// destroyed. Spawned copies are not counted.
    /// </summary>
    public static void CreateOrAdjustPool(GameObject prefab, int size, bool onlyGrow)
    {
        List<GameObject> pool = GetPool(prefab);
        // Copies destroyed with a parent or a cleared loader no longer count.
        pool.RemoveAll(pooled => pooled == null);

        while (pool.Count < size)
        {
            GameObject copy = Object.Instantiate(prefab);
            copy.SetActive(false);
            _copyPrefabs[copy] = prefab;
            pool.Add(copy);
        }

        while (!onlyGrow && pool.Count > size)
        {
            GameObject extra = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            _copyPrefabs.Remove(extra);
            Object.Destroy(extra);
        }
    }

    public static void SetPoolSize(GameObject prefab, int size)
    {
        CreateOrAdjustPool(prefab, size, false);
    }

    /// <summary>
    /// The copy keeps the parent and position it had; callers place it.
    /// </summary>
    public static GameObject Spawn(GameObject prefab)
    {
        List<GameObject> pool = GetPool(prefab);

        GameObject spawned = null;
        // Copies destroyed while waiting in the pool are skipped.
        while (spawned == null && pool.Count > 0)
        {
            spawned = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }

        if (spawned == null)
        {
            spawned = Object.Instantiate(prefab);
            _copyPrefabs[spawned] = prefab;
        }

        spawned.SetActive(true);
        return spawned;
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        GameObject spawned = Spawn(prefab);
        spawned.transform.position = position;
        return spawned;
    }

    /// <summary>
    /// Spawns a UI popup under parent, sized as a share of the screen: 0.5 and 0.1 on a 1080x1920
    /// screen give 540 x 192 pixels. The popup places itself afterwards.
    /// </summary>
    public static GameObject SpawnPopup(GameObject prefab, float percentOfScreenWidth, float percentOfScreenHeight, Transform parent)
    {
        GameObject popup = Spawn(prefab);
        popup.transform.SetParent(parent, false);
        popup.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * percentOfScreenWidth, Screen.height * percentOfScreenHeight);
        return popup;
    }

    /// <summary>
    /// Null is ignored, and so is a copy already back in its pool. The copy leaves its parent, so
    /// destroying that parent later does not take the pooled copy with it.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        if (obj == null) return;

        GameObject prefab;
        if (!_copyPrefabs.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }

        List<GameObject> pool = GetPool(prefab);
        if (pool.Contains(obj)) return;

        obj.SetActive(false);
        obj.transform.SetParent(null);
        pool.Add(obj);
    }

    public static void Recycle<T>(T component) where T : Component
    {
        Recycle(component.gameObject);
    }

    /// <summary>
    /// Destroys every copy of the prefab, spawned or not, and drops its pool. A null prefab is
    /// ignored.
    /// </summary>
    public static void DestroyAll(GameObject prefab)
    {
        if (prefab == null) return;

        List<GameObject> copies = new List<GameObject>();
        foreach (KeyValuePair<GameObject, GameObject> item in _copyPrefabs)
        {
            if (item.Value == prefab) copies.Add(item.Key);
        }

        foreach (GameObject copy in copies)
        {
            _copyPrefabs.Remove(copy);
            if (copy != null) Object.Destroy(copy);
        }

        _pools.Remove(prefab);
    }

    private static List<GameObject> GetPool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }
        return pool;
    }
}
