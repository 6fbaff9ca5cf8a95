using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named object pools ("" and "fx"). Despawned instances are kept inactive and reused by the next
/// Spawn of the same prefab in the same pool.
/// </summary>
public static class PoolManagerUtility
{
    static Dictionary<string, List<Transform>> despawned;
    static Dictionary<Transform, GameObject> prefabOf;

    public static Transform Spawn(string poolName, GameObject prefab, Transform parent)
    {
        return Take(poolName, prefab, parent, false, Vector3.zero, Quaternion.identity);
    }

    public static Transform Spawn(string poolName, GameObject prefab, Vector3 pos, Quaternion rot, Transform parent = null)
    {
        return Take(poolName, prefab, parent, true, pos, rot);
    }

    /// <summary>
    /// The instance stays under its parent, inactive; the flag is taken as the pool's callers pass
    /// it and changes nothing here.
    /// </summary>
    public static void Despawn(string poolName, Transform instance, bool flag = true)
    {
        if (instance == null)
            return;
        instance.gameObject.SetActive(false);
        List<Transform> free = Pool(poolName);
        if (!free.Contains(instance))
            free.Add(instance);
    }

    static List<Transform> Pool(string poolName)
    {
        if (despawned == null)
        {
            despawned = new Dictionary<string, List<Transform>>();
            prefabOf = new Dictionary<Transform, GameObject>();
        }
        List<Transform> free;
        if (!despawned.TryGetValue(poolName ?? string.Empty, out free))
        {
            free = new List<Transform>();
            despawned[poolName ?? string.Empty] = free;
        }
        return free;
    }

    static Transform Take(string poolName, GameObject prefab, Transform parent, bool placed, Vector3 pos, Quaternion rot)
    {
        if (prefab == null)
            return null;

        List<Transform> free = Pool(poolName);
        for (int i = 0; i < free.Count; i++)
        {
            GameObject source;
            // Instances destroyed with their parent drop out of the pool.
            if (free[i] == null)
            {
                free.RemoveAt(i--);
            }
            else if (prefabOf.TryGetValue(free[i], out source) && source == prefab)
            {
                Transform reused = free[i];
                free.RemoveAt(i);
                reused.SetParent(parent, false);
                if (placed)
                {
                    reused.position = pos;
                    reused.rotation = rot;
                }
                reused.gameObject.SetActive(true);
                return reused;
            }
        }

        GameObject obj = placed ? Object.Instantiate(prefab, pos, rot, parent) : Object.Instantiate(prefab, parent);
        prefabOf[obj.transform] = prefab;
        return obj.transform;
    }
}
