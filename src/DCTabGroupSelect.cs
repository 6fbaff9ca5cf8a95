/// <summary>
/// A DCTab over a row of page tabs: child i is the highlight of page tab i, and TabSelect shows
/// only the selected page's highlight.
/// </summary>
public class DCTabGroupSelect : DCTab
{
}
