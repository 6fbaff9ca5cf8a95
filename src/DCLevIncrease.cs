/// <summary>
/// Step rule: every lev levels add (or multiply by) amount.
/// </summary>
[System.Serializable]
public struct DCLevIncrease
{
    public int lev;
    public float amount;
}
