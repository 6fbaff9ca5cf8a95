/*
 * Finds prefabs by name in the inspector-set list and instances them under a parent. The name and
 * parent-name overloads resolve to a prefab and a parent object, then funnel into the GameObject
 * overload, which instantiates and renames. The positioned overload then sets local position and
 * rotation, so pos and rot are relative to the parent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs known by name, and instancing under a parent object.
/// </summary>
public class PrefabProvider : MonoBehaviour
{
    public static PrefabProvider Instance;

    public List<GameObject> prefabs;

    void Awake()
    {
        Instance = this;
    }

    public GameObject GetPrefabObject(string prefabName)
    {
        // This is a linear scan: the first match wins when names repeat, and null means no match.
        for (int i = 0; i < prefabs.Count; i++)
        {
            if (prefabs[i] != null && prefabs[i].name == prefabName)
                return prefabs[i];
        }
        return null;
    }

    public GameObject InstancePrefab(string prefabName, string instanceName, GameObject parent)
    {
        return InstancePrefab(GetPrefabObject(prefabName), instanceName, parent);
    }

    /// <summary>
    /// The parent is the object tagged parentName, else the object named so.
    /// </summary>
    public GameObject InstancePrefab(string prefabName, string instanceName, string parentName)
    {
        // A tag search comes first; the name is tried only when nothing carries that tag.
        GameObject parent = GameObject.FindGameObjectWithTag(parentName);
        if (parent == null)
            parent = GameObject.Find(parentName);
        return InstancePrefab(prefabName, instanceName, parent);
    }

    public GameObject InstancePrefab(GameObject prefab, string instanceName, GameObject parent)
    {
        GameObject obj = Instantiate(prefab, parent == null ? null : parent.transform);
        // A null instanceName keeps Unity's default name, the prefab's name plus "(Clone)".
        if (instanceName != null)
            obj.name = instanceName;
        return obj;
    }

    public GameObject InstancePrefab(string prefabName, Vector3 pos, Quaternion rot, string instanceName, GameObject parent)
    {
        return InstancePrefab(GetPrefabObject(prefabName), pos, rot, instanceName, parent);
    }

    public GameObject InstancePrefab(GameObject prefab, Vector3 pos, Quaternion rot, string instanceName, GameObject parent)
    {
        GameObject obj = InstancePrefab(prefab, instanceName, parent);
        obj.transform.localPosition = pos;
        obj.transform.localRotation = rot;
        return obj;
    }
}
