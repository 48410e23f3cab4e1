/*
 * Data for one tooltip look: eight sprites that placement chooses from according to tip position,
 * the offset it applies, and a layout element for text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalreNor
{
    public class TooltipStyle : MonoBehaviour
    {
        public Sprite topLeftCorner;
        public Sprite topRightCorner;
        public Sprite bottomLeftCorner;
        public Sprite bottomRightCorner;
        public Sprite topMiddle;
        public Sprite bottomMiddle;
        public Sprite leftMiddle;
        public Sprite rightMiddle;
        
        public int tipOffset;

        public LayoutElement mainTextContainer;
    }
}
