using UnityEngine;
using UnityEngine.EventSystems;

namespace JalreNor
{
    /// <summary>
    /// Shows its text in a tooltip of its style while the pointer is over it. With the manager's touch support
    /// a tap opens the tooltip and the next tap on it closes it, since a touch leaves as soon as it lifts.
    /// </summary>
    public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [Multiline]
        public string text;
        public TipPosition tipPosition;
        public TooltipStyle tooltipStyle;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (TooltipManager.Instance.touchSupport && TooltipManager.Instance.IsShown(this))
                TooltipManager.Instance.Hide(this);
            else
                TooltipManager.Instance.Show(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!TooltipManager.Instance.touchSupport)
                TooltipManager.Instance.Hide(this);
        }
    }
}
