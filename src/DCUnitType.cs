/// <summary>
/// Three unit kinds a value can be shown with: none, per second, percent.
/// </summary>
public enum DCUnitType
{
    none,
    perSec,
    percent
}
