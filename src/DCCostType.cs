/// <summary>
/// Currency of a cost; its name doubles as the icon sprite's name.
/// </summary>
public enum DCCostType
{
    coin,
    cat,
    gem,
    leaf
}
