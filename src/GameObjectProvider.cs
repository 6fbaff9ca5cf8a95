using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes screens and objects by name. A screen in screens is a scene object: opening
/// activates it and quitting deactivates it. A prefab in prefabs is instanced under the UI anchor
/// (named after the prefab) when opened and destroyed when quit. Any other object passed by
/// reference is activated and deactivated.
/// </summary>
public class GameObjectProvider : MonoBehaviour
{
    public static GameObjectProvider Instance;

    public List<GameObject> screens;
    public List<GameObject> prefabs;

    // Objects opened here and not quit yet (a disabled one stays, and opening it again reuses it).
    List<GameObject> opened = new List<GameObject>();
    // Instances made from prefabs, destroyed when quit.
    List<GameObject> instances = new List<GameObject>();
    Transform uiAnchor;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the named screen. A param is the flag of a screen shown once (the story note's
    /// "s-a-NN"): it is set to 1 as the screen opens, so the caller's GetFlag(param) &lt; 0 test
    /// stops opening it again.
    /// </summary>
    public void StartupObject(string name, string param)
    {
        GameObject obj = FindByName(opened, name);
        if (obj == null)
            obj = FindByName(screens, name);
        if (obj == null)
        {
            GameObject prefab = FindByName(prefabs, name);
            if (prefab == null)
            {
                Debug.LogWarning("GameObjectProvider: no object named " + name);
                return;
            }
            if (uiAnchor == null)
                uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor").transform;
            obj = Instantiate(prefab, uiAnchor);
            obj.name = name;
            obj.transform.localScale = Vector3.one;
            instances.Add(obj);
        }
        StartupObject(obj, param);
    }

    public void StartupObject(GameObject obj, string param)
    {
        if (obj == null)
            return;
        if (!opened.Contains(obj))
            opened.Add(obj);
        if (!string.IsNullOrEmpty(param) && DataClass.Instance != null)
            DataClass.Instance.userData.SetFlag(param, 1);
        obj.SetActive(true);
    }

    public void QuitObject(string name)
    {
        GameObject obj = FindByName(opened, name);
        if (obj == null)
            obj = FindByName(screens, name);
        QuitObject(obj);
    }

    public void QuitObject(GameObject obj)
    {
        if (obj == null)
            return;
        opened.Remove(obj);
        if (instances.Remove(obj))
            Destroy(obj);
        else
            obj.SetActive(false);
    }

    /// <summary>
    /// Quits every active screen (opened here, or a known screen that is active) whose name is not
    /// in exceptNames.
    /// </summary>
    public void QuitAllActivedObject(string[] exceptNames)
    {
        List<GameObject> targets = ActiveObjects(exceptNames);
        for (int i = 0; i < targets.Count; i++)
            QuitObject(targets[i]);
    }

    /// <summary>
    /// Like QuitAllActivedObject, but only deactivates them; instances are kept for reuse.
    /// </summary>
    public void DisableAllActivedObject(string[] exceptNames)
    {
        List<GameObject> targets = ActiveObjects(exceptNames);
        for (int i = 0; i < targets.Count; i++)
            targets[i].SetActive(false);
    }

    /// <summary>
    /// Destroys the object and forgets it.
    /// </summary>
    public void KillObject(GameObject obj)
    {
        if (obj == null)
            return;
        opened.Remove(obj);
        instances.Remove(obj);
        if (screens != null)
            screens.Remove(obj);
        Destroy(obj);
    }

    List<GameObject> ActiveObjects(string[] exceptNames)
    {
        List<GameObject> result = new List<GameObject>();
        opened.RemoveAll(o => o == null);
        instances.RemoveAll(o => o == null);
        AddActive(result, opened, exceptNames);
        AddActive(result, screens, exceptNames);
        return result;
    }

    static void AddActive(List<GameObject> result, List<GameObject> from, string[] exceptNames)
    {
        if (from == null)
            return;
        for (int i = 0; i < from.Count; i++)
        {
            GameObject obj = from[i];
            if (obj == null || !obj.activeSelf || result.Contains(obj))
                continue;
            if (exceptNames != null && System.Array.IndexOf(exceptNames, obj.name) >= 0)
                continue;
            result.Add(obj);
        }
    }

    static GameObject FindByName(List<GameObject> from, string name)
    {
        if (from == null)
            return null;
        for (int i = 0; i < from.Count; i++)
        {
            if (from[i] != null && from[i].name == name)
                return from[i];
        }
        return null;
    }
}
