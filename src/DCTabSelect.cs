/// <summary>
/// A DCTab that picks one of several layouts, e.g. BattleResultManager's win (0) and loss (1).
/// </summary>
public class DCTabSelect : DCTab
{
}
