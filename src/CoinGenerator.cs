/*
 * Computes a per-second coin rate from quest levels, scaled by the coin-percentage treasures, and
 * stores it in deltaCoin for other code to read; nothing here pays it out. Instance lazily creates
 * the host object and binds the user data. StartCoinGen subscribes recalculation to the
 * coin-generation change event and computes once. OnDestroy removes that subscription.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinGenerator : MonoBehaviour
{
    static CoinGenerator _instance;
    public double deltaCoin = 0;
    private UserData ud;

    public static CoinGenerator Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("CoinGenerator--------");
                _instance = go.AddComponent<CoinGenerator>();
                _instance.ud = DataClass.Instance.userData;
            }
            return _instance;
        }

    }
    /// <summary>
    /// Product of the treasure multipliers from the last recalculation; 1 when none apply.
    /// </summary>
    public double coinPer = 1;
    public void StartCoinGen()
    {
        DataClass.Instance.userData.OnCoinGenChange.OnAction += ResetDeltaCoin;
        ResetDeltaCoin();
    }

    private void OnDestroy()
    {
        if(DataClass.Instance != null && DataClass.Instance.userData != null)
        {
            DataClass.Instance.userData.OnCoinGenChange.OnAction -= ResetDeltaCoin;
        }
    }
    void OnEnable()
    {
        gameObject.SetActive(false);
    }
    public void Refresh()
    {
        ResetDeltaCoin();
    }
    void ResetDeltaCoin()
    {
        // Quests missing from questLevel or at level zero contribute nothing.
        deltaCoin = 0;
        for (int i = 0; i < QuestData.list.Count; i++)
        {
            if (!ud.questLevel.ContainsKey(QuestData.list[i].id))
            {
                continue;
            }
            int level = (int)ud.questLevel[QuestData.list[i].id];
            if (level > 0)
            {
                deltaCoin += QuestData.list[i].PerSec(level);
            }
        }
        // Reset so multipliers do not compound across recalculations.
        coinPer = 1;
        for (int i = 0; i < TreasureData.list.Count; i++)
        {
            if(TreasureData.list[i].effectType == DCEffectType.coinPer)
            {
                if (!ud.treasureLevel.ContainsKey(TreasureData.list[i].id))
                {
                    // A missing treasure level is written into the user data as zero, so the
                    // lookup below succeeds.
                    ud.treasureLevel[TreasureData.list[i].id] = 0;
                }
                int t_level = (int)ud.treasureLevel[TreasureData.list[i].id];
                if (t_level > 0)
                {
                    coinPer *= TreasureData.list[i].GetLevelToAmount(t_level) /100 +1;
                }
            }
            
        }
        // Multiplier is applied after the full quest sum, then rounded up, so 12.3 becomes 13.
        deltaCoin = System.Math.Ceiling(deltaCoin * coinPer * 1);//Multi Every Sec
    }
}
