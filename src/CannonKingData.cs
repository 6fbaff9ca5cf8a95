using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition component for one cannon king ("canonKing001"...), registered by id in a static
/// table the way DevData is. The skill amount is amount + increase x level; the cost of the next
/// level is cost's amount plus addBase per level, times powBase per level when set, capped at
/// maxAmount when set.
/// </summary>
public class CannonKingData : MonoBehaviour
{
    public static Dictionary<string, CannonKingData> dict;

    public string id;
    public string name;
    public string desc;
    public string sName;
    public string sDesc;
    public string unit;
    public float amount;
    public float increase;
    public int maxLevel;
    public DCDoubleCost cost;
    public GameObject cannonBallPrefab;

    private void Awake()
    {
        if (!StartFlag.isStart) return;
        if (dict == null) dict = new Dictionary<string, CannonKingData>();
        if (!dict.ContainsKey(id)) { dict.Add(id, this); }
    }

    private void OnEnable()
    {
        // Deactivates itself on enable, so the object only serves as data.
        this.gameObject.SetActive(false);
    }

    public double GetLevelToAmount(int lev)
    {
        return amount + (double)increase * lev;
    }

    public DCDoubleCost Cost(int lev)
    {
        double price = cost.Amount + (cost.addBase > 0 ? cost.addBase * lev : 0);
        if (cost.powBase > 0)
            price = Math.Floor(price * Math.Pow(cost.powBase, lev));
        if (cost.maxAmount > 0 && price > cost.maxAmount)
            price = cost.maxAmount;
        return new DCDoubleCost(cost.type, price);
    }
}
