using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables: conquest rewards and enemies, defense enemies.
/// </summary>
public class AppData
{
    /// <summary>
    /// Reward for winning at a conquest count n: 1000 * (n + 1) coins, 100 * (n + 1) cats and
    /// 1 + n / 10 leaves.
    /// </summary>
    public List<DCDoubleCost> GetWinReward(int conquestCount)
    {
        return new List<DCDoubleCost> {
            new DCDoubleCost(DCCostType.coin, 1000.0 * (conquestCount + 1)),
            new DCDoubleCost(DCCostType.cat, 100.0 * (conquestCount + 1)),
            new DCDoubleCost(DCCostType.leaf, 1 + conquestCount / 10)
        };
    }

    /// <summary>
    /// Full HP of the mecha mouse: 1000 * (stage + 1).
    /// </summary>
    public double GetDefenseEnemyHP(int stageNum)
    {
        return 1000.0 * (stageNum + 1);
    }

    public GameObject GetDefenseEnemyPrefab(int stageNum)
    {
        return PrefabProvider.Instance.GetPrefabObject("mechaMouse");
    }

    /// <summary>
    /// 0-based enemy grade: one grade per 100 conquests, of the current conquest count or, with
    /// isNext, of the one after it.
    /// </summary>
    public int GetEnemyGrade(bool isNext)
    {
        return (DataClass.Instance.userData.ConquestCount + (isNext ? 1 : 0)) / 100;
    }
}
