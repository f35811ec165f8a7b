// Stand-in for PoolBoss: one pool of clones a prefab name; a clone counts as spawned while it is active.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolBoss
{
    static readonly Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();

    static List<Transform> Pool(string prefabName) =>
        pools.TryGetValue(prefabName, out var pool) ? pool : pools[prefabName] = new List<Transform>();

    internal static void Clear() => pools.Clear();

    public static Transform SpawnInPool(Transform prefab, Vector3 position, Quaternion rotation)
    {
        var pool = Pool(prefab.name);
        var clone = pool.FirstOrDefault(t => !t.gameObject.activeSelf);
        if (clone == null) pool.Add(clone = Object.Instantiate(prefab));
        clone.position = position;
        clone.rotation = rotation;
        clone.gameObject.SetActive(true);
        return clone;
    }

    public static void Despawn(Transform spawned) => spawned.gameObject.SetActive(false);

    public static PoolItemInfo PoolItemInfoByName(string prefabName) =>
        new PoolItemInfo { SpawnedClones = Pool(prefabName).Where(t => t.gameObject.activeSelf).ToList() };
}

public class PoolItemInfo
{
    public List<Transform> SpawnedClones;
}
