/// <summary>
/// Set by GameControl once game start-up has begun; until then components skip registration and
/// subscriptions.
/// </summary>
public static class StartFlag
{
    public static bool isStart;
}
