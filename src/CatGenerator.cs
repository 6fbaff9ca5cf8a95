/*
 * Computes a per-second cat income from development and treasure levels and pays it into the user
 * data once per interval while running. Instance lazily creates a host GameObject for the
 * component and binds it to the current user data. StartCatGen subscribes recalculation to the
 * cat-generation change event, computes the rate, then starts the payout loop. StopCatGen clears
 * the flag so the loop exits after its current wait, and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CatGenerator : MonoBehaviour
{
    static CatGenerator _instance;
    /// <summary>
    /// Per-tick payout amount, always a whole number after the ceiling in ResetDeltaCat.
    /// </summary>
    public double deltaCat = 0;
    private UserData ud;
    public static CatGenerator Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("CatGenerator--------");
                _instance = go.AddComponent<CatGenerator>();
                _instance.ud = DataClass.Instance.userData;
            }
            return _instance;
        }

    }
    DCDoubleCost catReward;
    /// <summary>
    /// Gates the payout loop; checked again after each wait.
    /// </summary>
    private bool isStart;
    private void Awake()
    {
        catReward = new DCDoubleCost(DCCostType.cat, 0);
    }
    public void StartCatGen()
    {
        DataClass.Instance.userData.OnCatGenChange.OnAction += ResetDeltaCat;
        isStart = true;
        ResetDeltaCat();
        StartCoroutine(PayCatReward(1f));
    }
    public void StopCatGen()
    {
        isStart = false;
    }
    public void Refresh()
    {
        ResetDeltaCat();
    }

    private void OnDestroy()
    {
        if (DataClass.Instance != null && DataClass.Instance.userData != null)
        {
            DataClass.Instance.userData.OnCatGenChange.OnAction -= ResetDeltaCat;
        }
    }
    /// <summary>
    /// All flat cat amounts are summed before any percentage multiplier is applied, so multipliers
    /// scale the whole base rather than part of it.
    /// </summary>
    void ResetDeltaCat()
    {
        double tempAmount = 0;
        foreach (var item in ud.devLevel)
        {
            // Levels whose key has no definition are skipped, and zero levels add nothing.
            if(!DevData.dict.ContainsKey(item.Key))
            {
                continue;
            }
            DevData data = DevData.dict[item.Key];
            if(data.effectType == DCEffectType.cat && (int)item.Value>0)
            {
                tempAmount += data.GetLevelToAmount(item.Value);
            }
        }
        foreach (var item in ud.devLevel)
        {
            if (!DevData.dict.ContainsKey(item.Key))
            {
                continue;
            }
            DevData data = DevData.dict[item.Key];
            if (data.effectType == DCEffectType.catPer && (int)item.Value > 0)
            {
                tempAmount *= (data.GetLevelToAmount(item.Value) / 100 + 1);
            }
        }
        foreach (var item in ud.treasureLevel)
        {
            if (!TreasureData.dict.ContainsKey(item.Key))
            {
                continue;
            }
            TreasureData data = TreasureData.dict[item.Key];
            if (data.effectType == DCEffectType.catPer && (int)item.Value > 0)
            {
                tempAmount *= (data.GetLevelToAmount(item.Value) / 100 + 1);
            }
        }
        // Rounds any fraction up, so 18.2 becomes 19.
        tempAmount = System.Math.Ceiling(tempAmount * 1);//Multi Every Sec
        deltaCat = tempAmount;

        
    }
    IEnumerator PayCatReward(float interval)
    {
        if (catReward == null)
        {
            catReward = new DCDoubleCost(DCCostType.cat, 0);
        }
        // Pays once immediately, before the first wait.
        while (isStart)
        {
            // Reads deltaCat on every tick, so a recalculation takes effect on the next payment;
            // the same cost object is reused with its Amount overwritten.
            catReward.Amount = deltaCat;
            DataClass.Instance.userData.AddCost(catReward);
            yield return new WaitForSeconds(interval);
        }
    }

}
