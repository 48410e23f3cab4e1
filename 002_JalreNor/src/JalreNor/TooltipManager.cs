using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JalreNor
{
    /// <summary>
    /// Shows and hides the tooltips of the scene's TooltipTriggers. Each TooltipStyle is copied once under the
    /// root canvas and reused, so a style shows one tooltip at a time.
    /// </summary>
    public class TooltipManager : MonoBehaviour
    {
        public enum PositionBounds { Collider, Renderer }

        public static TooltipManager Instance { get; private set; }

        /// <summary>
        /// What gives the size of a trigger that has no RectTransform.
        /// </summary>
        public PositionBounds positionBounds = PositionBounds.Collider;
        public bool overflowProtection = true;
        public bool touchSupport;
        /// <summary>
        /// The camera of a canvas that is not an overlay.
        /// </summary>
        public Camera guiCamera;

        private readonly Dictionary<TooltipStyle, Tooltip> tooltips = new Dictionary<TooltipStyle, Tooltip>();
        private readonly Dictionary<TooltipStyle, TooltipTrigger> shownFor = new Dictionary<TooltipStyle, TooltipTrigger>();

        private void Awake()
        {
            Instance = this;
        }

        public bool IsShown(TooltipTrigger trigger)
        {
            TooltipTrigger shown;
            return shownFor.TryGetValue(trigger.tooltipStyle, out shown) && shown == trigger;
        }

        public void Show(TooltipTrigger trigger)
        {
            Canvas canvas = CanvasHelper.GetRootCanvas();
            Tooltip tooltip;
            if (!tooltips.TryGetValue(trigger.tooltipStyle, out tooltip))
            {
                GameObject copy = Instantiate(trigger.tooltipStyle.gameObject);
                copy.transform.SetParent(canvas.transform);
                tooltip = new Tooltip(copy);
                tooltips.Add(trigger.tooltipStyle, tooltip);
            }

            tooltip.GameObject.SetActive(true);
            tooltip.GameObject.GetComponent<TooltipStyle>().mainTextContainer.GetComponentInChildren<Text>().text = trigger.text;
            tooltip.SetPosition(trigger, canvas, guiCamera);
            shownFor[trigger.tooltipStyle] = trigger;
        }

        public void Hide(TooltipTrigger trigger)
        {
            if (IsShown(trigger))
            {
                tooltips[trigger.tooltipStyle].GameObject.SetActive(false);
                shownFor.Remove(trigger.tooltipStyle);
            }
        }

        public void CloseAll()
        {
            foreach (Tooltip tooltip in tooltips.Values)
            {
                tooltip.GameObject.SetActive(false);
            }
            shownFor.Clear();
        }
    }
}
