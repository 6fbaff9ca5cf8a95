using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Definition component for one cat item, registered by id in a static table the way DevData is.
/// The effect is startAmount per level (a level-0 item previews its first level); the next level
/// costs coin times that level.
/// </summary>
public class CatData : MonoBehaviour
{
    public static Dictionary<string, CatData> dict;

    public string id;
    public string name;
    public string desc;
    public Sprite icon;
    public string activeID;
    [NonSerialized] public GameObject nextActiveObj;

    public DCUnitType unitType;
    public float startAmount;
    public ObscuredInt maxLevel;
    public double coin;

    /// <summary>
    /// Registers in Awake, before OnEnable deactivates the object; skipped unless StartFlag.isStart
    /// is set. A duplicate id keeps the first registered instance.
    /// </summary>
    private void Awake()
    {
        if (!StartFlag.isStart) return;
        if (dict == null) dict = new Dictionary<string, CatData>();
        if (!dict.ContainsKey(id)) { dict.Add(id, this); }
    }

    private void OnEnable()
    {
        // The object only serves as data.
        this.gameObject.SetActive(false);
    }

    public double GetNextCoin(int lv)
    {
        return this.coin * (lv + 1);
    }

    public double GetLevelToEfficient(int lv)
    {
        return this.startAmount * Math.Max(1, lv);
    }

    public double GetNextEfficient(int lv)
    {
        return this.GetLevelToEfficient(lv + 1) - this.GetLevelToEfficient(lv);
    }
}
