using UnityEngine;

/// <summary>
/// Base of a button's behaviour: the button calls ButtonAct when it is pressed.
/// </summary>
public abstract class DCButtonToAction : MonoBehaviour
{
    public abstract void ButtonAct();
}
