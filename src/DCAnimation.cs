using System.Collections;
using UnityEngine;

public static class DCAnimation
{
    /// <summary>
    /// Calls onDone after delay seconds of game time, run by a behaviour on target; it is dropped
    /// if target is deactivated first.
    /// </summary>
    public static void AddWaitAnim(GameObject target, float delay, System.Action onDone)
    {
        target.GetComponent<MonoBehaviour>().StartCoroutine(Wait(delay, onDone));
    }

    static IEnumerator Wait(float delay, System.Action onDone)
    {
        yield return new WaitForSeconds(delay);
        onDone();
    }
}
