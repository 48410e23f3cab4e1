using UnityEngine;
using UnityEngine.UI;

namespace JalreNor
{
    /// <summary>
    /// A tooltip on screen: a copy of a TooltipStyle object, whose root holds the background Image.
    /// </summary>
    public class Tooltip
    {
        public GameObject GameObject { get; private set; }
        public RectTransform RectTransform { get; private set; }
        public Image BackgroundImage { get; private set; }

        public Tooltip(GameObject gameObject)
        {
            GameObject = gameObject;
            RectTransform = gameObject.GetComponent<RectTransform>();
            BackgroundImage = gameObject.GetComponent<Image>();
        }
    }
}
