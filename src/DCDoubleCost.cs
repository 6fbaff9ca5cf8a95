using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// An amount of one currency, with the growth settings of a cost: addBase (linear), powBase
/// (exponential) and maxAmount (cap); zero or less means unused.
/// </summary>
[System.Serializable]
public class DCDoubleCost
{
    public DCCostType type;
    public ObscuredDouble amount;
    public double addBase;
    public double powBase;
    public double maxAmount;

    public DCDoubleCost(DCCostType type, double amount)
    {
        this.type = type;
        this.amount = amount;
    }

    public double Amount
    {
        get { return amount; }
        set { amount = value; }
    }
}
