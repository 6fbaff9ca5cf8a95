/// <summary>
/// Flag values; Undone is what UserData.GetFlag gives for a flag never set.
/// </summary>
public enum DCAchievementState
{
    Undone = -1,
    Done = 1
}
