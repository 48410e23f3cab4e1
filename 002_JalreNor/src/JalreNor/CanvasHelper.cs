/*
 * Finds the first root-level Canvas among the loaded Canvas objects, and logs an error and returns
 * null when there is none.
 */
using UnityEngine;

namespace JalreNor
{
    public static class CanvasHelper
    {
        public static Canvas GetRootCanvas()
        {
            var canvases = Object.FindObjectsOfType<Canvas>();

            if (canvases.Length == 0)
            {
                Debug.LogError("No canvas found in scene.");
                return null;
            }

            for (int i = 0; i < canvases.Length; i++)
            {
                // When several root canvases exist, the order FindObjectsOfType returns them in
                // decides which one wins.
                if (canvases[i].isRootCanvas)
                    return canvases[i];
            }

            Debug.LogError("No canvas found at the root level of the scene.");
            return null;
        }
    }
}
