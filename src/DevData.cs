using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Definition component for one upgrade, registered by id in static tables shared by every
/// instance.
/// </summary>
public class DevData : MonoBehaviour
{
    public static Dictionary<string, DevData> dict;
    public static List<DevData> list;

    public string id;
    public string name;
    public string desc;
    public Sprite icon;
    public string activeID;
    [NonSerialized] public GameObject nextActiveObj;

    public DCEffectType effectType;
    public ObscuredFloat amount;
    public ObscuredFloat increase;
    public ObscuredInt maxLevel;
    public DCDoubleCost cost;
    public DCLevIncrease addition;
    public DCLevIncrease multiply;

    public DevData()
    {

    }

    public DCDoubleCost Cost(int lv)
    {
        return new DCDoubleCost(this.cost.type, this.GetCost(lv));
    }

    public DCDoubleCost SpeedCost(int lv, int speed)
    {
        return new DCDoubleCost(this.cost.type, this.GetSpeedCost(lv, speed));
    }

    /// <summary>
    /// Registration runs in Awake so it happens even though OnEnable deactivates the object right
    /// away; it is skipped unless StartFlag.isStart is set.
    /// </summary>
    private void Awake()
    {
        if (!StartFlag.isStart) return;
        if (dict == null) dict = new Dictionary<string, DevData>();
        if (list == null) list = new List<DevData>();
        // A duplicate id keeps the first registered instance and silently ignores later ones.
        if (!dict.ContainsKey(id)) { dict.Add(id, this); }
    }

    private void OnEnable()
    {
        // Deactivates itself on enable, so the object only serves as data.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 레벨 증가량 획득 함수
    /// </summary>
    public double GetLevelToIncrease(int lv)
    {
        // Base per-level step rounded up to three decimals, e.g. 0.1234 becomes 0.124.
        double inc = this.Ceiling(this.increase);

        // 첨가가 유효할 경우 계산=> 예) 2 레벨 마다 0.1 추가 => 2의 배수 = 0.1씩 추가 3배수 = 0.1 * 3
        if (this.addition.lev > 0)
        {
            // Integer division makes this a step function: with lev 2 and amount 0.1, levels 0-1
            // add 0, 2-3 add 0.1, 4-5 add 0.2.
            inc += this.Ceiling(lv / this.addition.lev * this.addition.amount);
        }

        // 승수증가 유효할 경우 계산 => 예) 2 레벨 마다 0.1 배수 => 2의 배수 = 0.1씩 배수 3배수 = 0.1 * 3 배
        double mul = 1;
        if (this.multiply.lev > 0)
        {
            // Multiplier compounds once per full block, e.g. amount 1.5 every 10 levels gives
            // 1.5^2 = 2.25 at level 25.
            mul = System.Math.Pow(this.multiply.amount, lv / this.multiply.lev);
        }


        return inc * mul;
    }

    /// <summary>
    /// 특정 레벨의 최종 수치 획득 함수
    /// </summary>
    public double GetLevelToAmount(int lev)
    {
        // Level 0 is the base value with no increments applied.
        if (lev == 0)
            return this.Ceiling(this.amount);

        double levelAmo = this.Ceiling(this.amount);

        // With addition.lev of zero only the index 0 pass runs, covering all levels at the base
        // step.
        int additionCount = this.addition.lev == 0 ? 0 : lev / this.addition.lev;   // 늘어난 레벨 기준 횟수
        long index;                                                                 // 수량 증가 증가 인덱스
        int levDiff;                                                                // 레벨 차이
        // Sums per-block increments: each block of addition.lev levels uses the step computed at
        // that block's start level.
        for (index = 0; index <= additionCount; index++)
        {
            levDiff = (int)((index + 1) * this.addition.lev);

            // 어떤 레벨 사이에 걸림
            if (levDiff > 0 && levDiff < lev)
            {
                // A block fully below lev contributes addition.lev levels; the last block
                // contributes only the remainder.
                levDiff = this.addition.lev;
            }
            // 떨어지는 레벨 임
            else
            {
                levDiff = (int)(lev - index * this.addition.lev);
            }

            // 첫 구간은 기본 레벨을 제외
            if (index == 0)
                levDiff -= 1;

            // Example: amount 1, increase 1, lev step 2 adding 1, lev 5: 1 + 1*1 + 2*2 + 1*3 = 9.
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
    public virtual double GetCost(int lv)
    {
        double amount = 0;
        if (this.cost.addBase > 0)
        {
            if (this.cost.powBase > 0)
            {
                // Grows as addBase * powBase^lv * lv on top of the flat amount, floored to a whole
                // number.
                amount = Math.Floor(this.cost.Amount + this.cost.addBase * Math.Pow(this.cost.powBase, lv) * lv);
            }
            else
            {
                amount = this.cost.Amount + (this.cost.addBase * lv);
            }
        }
        else if (this.cost.powBase > 0)
        {
            amount = Math.Floor(this.cost.Amount * (Math.Pow(this.cost.powBase, lv)));
        }
        else
        {
            // Without addBase or powBase, cost rises by half the base each level, e.g. base 100 at
            // lv 4 costs 300.
            amount = this.cost.Amount * (lv * 0.5 + 1);
        }

        // maxAmount of zero or less means no cap.
        if (this.cost.maxAmount > 0 && amount >= this.cost.maxAmount)
        {
            amount = this.cost.maxAmount;
        }

        return amount;
    }

    /// <summary>
    /// 여러 레벨 구매 비용의 최종 수치 획득 함수
    /// </summary>
    private double GetSpeedCost(int lv, int speed)
    {
        double amount = 0;
        // Sums costs of the next speed levels starting at lv; speed of zero or less gives 0.
        for (int i = 0; i < speed; i++)
        {
            amount += this.GetCost(lv + i);
        }

        return amount;
    }

    /// <summary>
    /// 타입 획득 함수 => 2배 부스터에 영향을 받는 도우미 냥이 획득 효과 == 1
    /// </summary>
    public int GetEffectType()
    {
        // 1 marks effects affected by the 2x booster, 2 the coin percentage effect, 0 all others.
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
        // Rebuilds the list ordered by ordinal-independent default string comparison of ids; dict
        // must be filled first or this throws.
        list = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
    }
}
