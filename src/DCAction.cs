/// <summary>
/// Parameterless notification. A struct, so an unassigned field still works and raising it with no
/// subscriber does nothing.
/// </summary>
public struct DCAction
{
    public event System.Action OnAction;

    public void doAction()
    {
        if (OnAction != null)
            OnAction();
    }
}

/// <summary>
/// Notification carrying the new value; a struct for the same reason as DCAction.
/// </summary>
public struct DCAction<T>
{
    public event System.Action<T> OnAction;

    public void doAction(T value)
    {
        if (OnAction != null)
            OnAction(value);
    }
}
