using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plain serializable quest definition; instances are registered by QuestDataLoader.
/// </summary>
[System.Serializable]
public class QuestData
{
    public static Dictionary<string, QuestData> dict;
    public static List<QuestData> list;

    public string id;
    public string name;
    public Sprite icon;

    public DCDoubleCost rewardCost;
    public ObscuredFloat TIME;

    public DCDoubleCost cost;

    public DCDoubleCost Cost(int lv)
    {
        return new DCDoubleCost(this.cost.type, this.GetCostAmount(lv));
    }

    // 각 레벨 보상 벨류 획득 함수
    public DCDoubleCost GetReward(int lv)
    {
        return new DCDoubleCost(this.rewardCost.type, this.GetLvRewardAmount(lv));
    }

    public DCDoubleCost GetRewardBoosted(int lv)
    {
        return new DCDoubleCost(this.rewardCost.type, this.GetLvRewardAmountBoosted(lv));
    }

    /// <summary>
    /// 특정 레벨의 보상 최종 수치 획득 함수
    /// </summary>
    public double GetLvRewardAmount(int lv)
    {
        if (lv == 0) return 0;
        // Reward grows linearly by half the base per level, e.g. base 10 at lv 3 gives 20 before
        // the albaR multiplier and rounding up.
        double amount = Math.Ceiling((this.rewardCost.Amount + (lv - 1) * this.GetIncreaseReward()) * BoostState.albaR);
        return amount;
    }

    /// <summary>
    /// 특정 레벨의 부스터 적용된 보상 최종 수치 획득 함수
    /// </summary>
    public double GetLvRewardAmountBoosted(int lv)
    {
        if (lv == 0) return 0;
        // Also scales by the coin generator's coinPer, so CoinGenerator.Instance must exist before
        // this runs.
        double amount = (this.rewardCost.Amount + (lv - 1) * this.GetIncreaseReward()) * BoostState.albaR * CoinGenerator.Instance.coinPer;
        amount = Math.Ceiling(amount * 1);
        return amount;
    }

    /// <summary>
    /// 레벨 증가에 따른 수치 증가 획득 함수
    /// </summary>
    public double GetIncreaseReward()
    {
        return this.rewardCost.Amount / 2;
    }

    /// <summary>
    /// 수행 비용의 최종 수치 획득 함수
    /// </summary>
    public double GetCostAmount(int lv)
    {
        double amount = 0;
        if (this.cost.addBase > 0)
        {
            // Quest cost with addBase uses linear growth only, unlike DevData, which also applies
            // powBase here.
            amount = this.cost.Amount + (this.cost.addBase) * lv;
        }
        else if (this.cost.powBase > 0)
        {
            amount = Math.Floor(this.cost.Amount * (Math.Pow(this.cost.powBase, lv)));
        }
        else
        {
            amount = this.cost.Amount * (lv * 0.5 + 1);
        }

        if (this.cost.maxAmount > 0 && amount >= this.cost.maxAmount)
        {
            amount = this.cost.maxAmount;
        }

        // questCostDown is a percentage; 5 gives a factor of 0.95, applied after the maxAmount
        // cap.
        double costDown = 1 - BoostState.questCostDown / 100;   //-- 비용감소 1 - 0.05 = 0.95
        return Math.Ceiling(amount * costDown);
    }

    // 수행 시간에 따른 초당 획득 수치
    public double PerSec(int lv)
    {
        // TIME of zero yields infinity or NaN rather than an exception, since this is double
        // division.
        return GetLvRewardAmount(lv) / TIME;
    }

    public static void MakeList()
    {
        QuestData.list = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
    }
}
