using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour
{
    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f;

    private void Start()
    {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }
        SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // Screen.dpi is dots per inch, so cm is divided by 2.54; e.g. 0.5 cm at 320 dpi gives
            // 62 pixels (62.99, cut). A dpi of 0 gives a threshold of 0.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
