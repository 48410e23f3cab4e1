/*
 * Raises the event system's drag threshold in proportion to screen DPI: a threshold of 10 at 320
 * dpi becomes 10*320*2/160 = 40. Max keeps the default when the scaled value is lower, for example
 * when dpi reads as 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragCorrection : MonoBehaviour
{
    private void Start()
    {
        int defaultPixelDragThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(defaultPixelDragThreshold, (int)(defaultPixelDragThreshold * Screen.dpi * 2 / 160));
    }
}
