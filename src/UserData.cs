/*
 * Holds the player's saved progress: levels by id as obscured ints, four currency balances,
 * counters, integer flags, and event fields marked NonSerialized. Costs are checked with
 * IsExistCost, paid with ConsumeCost and granted with AddCost, each going through GetWallet or
 * ChangeWallet by the cost's type. Cat and gem changes made this way raise their events with the
 * new balance, while coin and leaf raise none. DevLevelup raises the cat or coin production event
 * according to its effect type.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's save data: levels by id, wallet, counters, flags, and the events raised when they
/// change.
/// </summary>
[Serializable]
public class UserData
{
    public Dictionary<string, ObscuredInt> devLevel = new Dictionary<string, ObscuredInt>();
    public Dictionary<string, ObscuredInt> questLevel = new Dictionary<string, ObscuredInt>();
    public Dictionary<string, ObscuredInt> treasureLevel = new Dictionary<string, ObscuredInt>();
    public Dictionary<string, ObscuredInt> catLevel = new Dictionary<string, ObscuredInt>();
    public Dictionary<string, ObscuredInt> cannonKingList = new Dictionary<string, ObscuredInt>();
    // One entry per field cannon: grade * 100 + level.
    public List<int> cannonList = new List<int>();
    public DefenseGameData defenseGameData = new DefenseGameData();

    public double coin;
    public double cat;
    public double gem;
    public double leaf;

    public ObscuredInt missionCompleteCount;
    public int todayConquestScore;
    /// <summary>
    /// A new UserData starts with the current UTC time in whole Unix seconds, stored as a double.
    /// </summary>
    public double pdtCheckTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    public int realConquestCount;
    /// <summary>
    /// An auto-property separate from realConquestCount: setting it does not change the value that
    /// GetRealConquestCount returns and ScoreUpload reports.
    /// </summary>
    public int ConquestCount { get; set; }

    public int tipCount;
    public int TipCount { get { return tipCount; } }
    public int tipSubCount;

    /// <summary>
    /// Reached only through GetFlag and SetFlag.
    /// </summary>
    Dictionary<string, int> flags = new Dictionary<string, int>();

    [NonSerialized] public DCAction<int> OnTipSubCountChange;
    [NonSerialized] public DCAction<double> OnGemNumChange;
    [NonSerialized] public DCAction<double> OnCatNumChange;
    [NonSerialized] public DCAction OnCoinGenChange;
    [NonSerialized] public DCAction OnCatGenChange;
    [NonSerialized] public DCAction OnCannonLevleUP;
    [NonSerialized] public DCAction<bool> OnCannonAdd;

    /// <summary>
    /// -1 (DCAchievementState.Undone) for a flag never set.
    /// </summary>
    public int GetFlag(string key)
    {
        int value;
        return flags.TryGetValue(key, out value) ? value : -1;
    }

    public void SetFlag(string key, int value)
    {
        // Adds or overwrites the key, and no event is raised.
        flags[key] = value;
    }

    public void AddCost(DCDoubleCost cost)
    {
        // Adds cost.Amount to the balance of cost.type with no check, raising the same events as a
        // payment through ConsumeCost.
        ChangeWallet(cost.type, cost.Amount);
    }

    public bool IsExistCost(DCDoubleCost cost)
    {
        // The balance may equal the cost: 100 gems cover a 100-gem cost, and paying it leaves 0.
        return GetWallet(cost.type) >= cost.Amount;
    }

    public bool ConsumeCost(DCDoubleCost cost)
    {
        // When the balance is short, nothing is subtracted and no event fires, so a false result
        // leaves the wallet as it was.
        if (!IsExistCost(cost))
            return false;
        ChangeWallet(cost.type, -cost.Amount);
        return true;
    }

    double GetWallet(DCCostType type)
    {
        switch (type)
        {
            case DCCostType.coin: return coin;
            case DCCostType.cat: return cat;
            case DCCostType.gem: return gem;
            // Any type other than coin, cat or gem reads the leaf balance.
            default: return leaf;
        }
    }

    void ChangeWallet(DCCostType type, double amount)
    {
        // Only the cat and gem branches raise events, passing the balance after the change. A type
        // that matches no case leaves every balance unchanged.
        switch (type)
        {
            case DCCostType.coin:
                coin += amount;
                break;
            case DCCostType.cat:
                cat += amount;
                OnCatNumChange.doAction(cat);
                break;
            case DCCostType.gem:
                gem += amount;
                OnGemNumChange.doAction(gem);
                break;
            case DCCostType.leaf:
                leaf += amount;
                break;
        }
    }

    /// <summary>
    /// effectType is DevData.GetEffectType(): 1 recomputes cat production, 2 coin production.
    /// </summary>
    public void DevLevelup(string id, int effectType, int count)
    {
        ObscuredInt lev;
        // A missing id leaves lev at the default ObscuredInt, which reads 0. A first DevLevelup
        // with count 3 stores 3, and a later one with count 2 stores 5.
        devLevel.TryGetValue(id, out lev);
        devLevel[id] = lev + count;

        // Any other effectType still raises the level but raises no event.
        if (effectType == 1)
            OnCatGenChange.doAction();
        else if (effectType == 2)
            OnCoinGenChange.doAction();
    }

    public int GetCannonKingLev(string id)
    {
        ObscuredInt lev;
        // An id that was never stored gives level 0.
        return cannonKingList.TryGetValue(id, out lev) ? (int)lev : 0;
    }

    public int GetRealConquestCount()
    {
        return realConquestCount;
    }
}
