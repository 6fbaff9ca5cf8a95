using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class TreasureData
{
    public static Dictionary<string, TreasureData> dict;
    public static List<TreasureData> list;

    public string id;
    public string name;
    public bool isTimerTreasure;
    public bool isCountingTreasure;
    public string desc;
    public Sprite icon;
    public string activeID;
    [NonSerialized] public GameObject nextActiveObj;

    public DCEffectType effectType;
    public ObscuredFloat amount;
    public DCDoubleCost cost;

    public ObscuredInt incTime;
    public ObscuredInt maxLevel;
    public ObscuredFloat increase;
    public DCLevIncrease addition;
    public DCLevIncrease multiply;

    public TreasureData()
    {

    }

    public DCDoubleCost Cost(int lv)
    {
        return new DCDoubleCost(this.cost.type, this.GetCost(lv));
    }

    /// <summary>
    /// 레벨 증가량 획득 함수
    /// </summary>
    public virtual double GetLevelToIncrease(int lv)
    {
        double inc = this.Ceiling(this.increase);

        // 첨가가 유효할 경우 계산 => 예) 2 레벨 마다 0.1 추가 => 2의 배수 = 0.1씩 추가 3배수 = 0.1 * 3
        if (this.addition.lev > 0) { inc += this.Ceiling(lv / this.addition.lev * this.addition.amount); }

        // 승수증가 유효할 경우 계산 => 예) 2 레벨 마다 0.1 배수 => 2의 배수 = 0.1씩 배수 3배수 = 0.1 * 3 배
        double mul = 1;
        if (this.multiply.lev > 0) { mul = Math.Pow(this.multiply.amount, lv / this.multiply.lev); }

        return inc * mul;
    }

    /// <summary>
    /// 특정 레벨의 최종 수치 획득 함수
    /// </summary>
    public virtual double GetLevelToAmount(int lev)
    {
        // 현재 레벨 1
        if (lev == 0)
            return this.Ceiling(this.amount);

        // 기본 수치
        double levelAmo = this.Ceiling(this.amount);
        // Same block summation as DevData.GetLevelToAmount; keep both in step when changing the
        // formula.
        int additionCount = this.addition.lev == 0 ? 0 : lev / this.addition.lev;       // 늘어난 레벨 기준 횟수

        long index;     // 더해진 횟수
        int levDiff;    // 레벨 차이
        for (index = 0; index <= additionCount; index++)
        {
            levDiff = (int)((index + 1) * this.addition.lev);

            // 이전 횟수 레벨 보다 높을 경우 (현재 레벨 도달하지 못함.)
            if (levDiff > 0 && levDiff < lev)
            {
                levDiff = this.addition.lev;
            }
            // 이전 구간 이며 현재 레벨 초과할 경우
            else
            {
                levDiff = (int)(lev - index * this.addition.lev);
            }

            // 레벨 보너스 계산
            if (index == 0)
                levDiff -= 1;   // 최종 레벨 = 강화 레벨 - 기본 레벨이므로 모든 증가 계산시 1을 빼줘야 함.

            levelAmo += levDiff * this.GetLevelToIncrease((int)(index * this.addition.lev));
        }

        return levelAmo;
    }

    /// <summary>
    /// 숫자의 소수점 아래 3자릿만 올림 연산 하는 함수
    /// </summary>
    private double Ceiling(float number)
    {
        // Through decimal, which keeps the float's own digits: 0.1f stays 0.1, not 0.100000001.
        return (double)(Math.Ceiling((decimal)number * 1000) / 1000);
    }


    /// <summary>
    /// 특정 레벨의 비용 최종 수치를 획득하는 함수
    /// </summary>
    public double GetCost(int lv)
    {
        // Timer treasures cost the flat base amount at every level, ignoring the cap logic.
        if (this.isTimerTreasure)
            return this.cost.Amount;

        double amount = 0;
        if (this.cost.addBase > 0)
        {
            amount = this.cost.Amount + (this.cost.addBase) * lv;
        }
        else if (this.cost.powBase > 0)
        {
            amount = Math.Floor(this.cost.Amount * (Math.Pow(this.cost.powBase, lv)));
        }
        else
        {
            // Default growth is 10% of the base per level, floored, e.g. base 100 at lv 5 costs
            // 150.
            amount = Math.Floor(this.cost.Amount * (lv * .1 + 1));
        }

        if (this.cost.maxAmount > 0 && amount >= this.cost.maxAmount)
        {
            amount = this.cost.maxAmount;
        }

        return amount;
    }

    /// <summary> 타입 획득 함수 => 2배 부스터에 영향을 받는 도우미 냥이 획득 효과 == 1 </summary>
    public int GetEffectType()
    {
        switch (this.effectType)
        {
            case DCEffectType.catSec:
            case DCEffectType.catPer:
                return 1;
            case DCEffectType.coinPer:
                return 2;
        }
        return 0;
    }

    public static void MakeList()
    {
        list = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
    }
}
