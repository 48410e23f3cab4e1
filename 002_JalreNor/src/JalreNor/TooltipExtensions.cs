/*
 * Places a tooltip beside the element that triggered it. The public SetPosition gathers the
 * trigger's four corners, either from its RectTransform or, for non-UI objects, from collider or
 * renderer bounds as TooltipManager.Instance.positionBounds selects. It then hands them to the
 * private overload, which anchors the tooltip for the trigger's tipPosition. When
 * TooltipManager.Instance.overflowProtection is on, the placed tooltip's corners are tested
 * against the screen, and if any fall outside, placement runs once more with the position
 * TooltipOverflow suggests. The corner order bottom-left, top-left, top-right, bottom-right, as
 * GetWorldCorners fills it, is shared by every step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JalreNor
{
    public static class TooltipExtensions
    {
        /// <summary>
        /// A trigger without a RectTransform needs a Collider when positionBounds is Collider and a
        /// Renderer otherwise, because their bounds are read without a null check.
        /// </summary>
        public static void SetPosition(this Tooltip tooltip, TooltipTrigger trigger, Canvas canvas, Camera camera)
        {
            // Indexes 0 to 3 hold bottom-left, top-left, top-right and bottom-right, and the
            // private overload picks anchor points by these indexes.
            var triggerCorners = new Vector3[4];

            var rectTrans = trigger.gameObject.GetComponent<RectTransform>();
            if (rectTrans != null)
            {
                rectTrans.GetWorldCorners(triggerCorners);
            }
            else
            {
                Vector3 center = Vector3.zero;
                Vector3 extents = Vector3.zero;

                if (TooltipManager.Instance.positionBounds == TooltipManager.PositionBounds.Collider)
                {
                    var collider = trigger.GetComponent<Collider>();

                    center = collider.bounds.center;
                    extents = collider.bounds.extents;
                }
                else
                {
                    // We must use a renderer for non-rectangular items
                    var renderer = trigger.GetComponent<Renderer>();

                    center = renderer.bounds.center;
                    extents = renderer.bounds.extents;
                }

                // The corners lie on the bounds' near face (minimum z), in GetWorldCorners order;
                // with center (2,1,5) and extents (1,0.5,0.5), c0 is (1,0.5,4.5) and c2 is
                // (3,1.5,4.5).
                var c0 = new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z); // bottom left
                var c1 = new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z); // top left
                var c2 = new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z); // top right
                var c3 = new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z); // bottom right

                // In ScreenSpaceCamera the tooltip is positioned in world space, so the corners
                // stay world points; in every other mode they become screen points through the
                // given camera, which must then be set.
                if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
                {
                    triggerCorners[0] = c0;
                    triggerCorners[1] = c1;
                    triggerCorners[2] = c2;
                    triggerCorners[3] = c3;
                }
                else
                {
                    triggerCorners[0] = camera.WorldToScreenPoint(c0);
                    triggerCorners[1] = camera.WorldToScreenPoint(c1);
                    triggerCorners[2] = camera.WorldToScreenPoint(c2);
                    triggerCorners[3] = camera.WorldToScreenPoint(c3);
                }
            }

            // The first placement always uses the trigger's own tipPosition.
            tooltip.SetPosition(trigger.tipPosition, trigger.tooltipStyle, triggerCorners, tooltip.BackgroundImage, tooltip.RectTransform, canvas, camera);

            // Check for overflow if the setting is enabled
            if (TooltipManager.Instance.overflowProtection)
            {
                var screenCorners = new Vector3[4];
                // GetWorldCorners uses the same corner order, so index 0 feeds BottomLeftCorner
                // through index 3 feeding BottomRightCorner below.
                tooltip.RectTransform.GetWorldCorners(screenCorners);

                // Convert the corners to screen space
                if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace)
                {
                    for (int i = 0; i < screenCorners.Length; i++)
                    {
                        screenCorners[i] = RectTransformUtility.WorldToScreenPoint(camera, screenCorners[i]);
                    }
                }
                else if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    for (int i = 0; i < screenCorners.Length; i++)
                    {
                        // With a null camera the world point is taken as the screen point, which
                        // matches an overlay canvas, whose world units are screen pixels.
                        screenCorners[i] = RectTransformUtility.WorldToScreenPoint(null, screenCorners[i]);
                    }
                }

                // Rect.Contains tests only x and y; on a 1920x1080 screen a top-right corner at
                // (1950, 900) lies outside, so TopRightCorner is true and IsAny holds.
                var screenRect = new Rect(0, 0, Screen.width, Screen.height);

                var overflow = new TooltipOverflow
                {
                    BottomLeftCorner = !screenRect.Contains(screenCorners[0]),
                    TopLeftCorner = !screenRect.Contains(screenCorners[1]),
                    TopRightCorner = !screenRect.Contains(screenCorners[2]),
                    BottomRightCorner = !screenRect.Contains(screenCorners[3])
                };

                // The corrected placement is not checked again, so overflow handling runs at most
                // once per call, and it reuses the trigger corners found above.
                if (overflow.IsAny)
                {
                    // Re-run the method with the new tip position
                    tooltip.SetPosition(
                        overflow.SuggestNewPosition(trigger.tipPosition),
                        trigger.tooltipStyle,
                        triggerCorners,
                        tooltip.BackgroundImage,
                        tooltip.RectTransform,
                        canvas,
                        camera
                    );
                }
            }
        }

        /// <summary>
        /// Sets the pivot so the tooltip extends away from the anchor point, picks the background
        /// sprite, moves the transform onto the anchor, then shifts anchoredPosition by the style's
        /// tipOffset.
        /// </summary>
        private static void SetPosition(
            this Tooltip tooltip,
            TipPosition tipPosition,
            TooltipStyle style,
            Vector3[] triggerCorners,
            Image bkgImage,
            RectTransform tooltipRectTrans,
            Canvas canvas,
            Camera camera
        )
        {
            Vector3 pos = Vector3.zero;
            Vector2 offset = Vector2.zero;

            // Each mouse variant shares a case with its trigger-relative twin below, and this flag
            // only decides whether the anchor is the mouse or a trigger point.
            var isMousePosition = tipPosition == TipPosition.MouseBottomLeftCorner ||
                tipPosition == TipPosition.MouseTopLeftCorner ||
                tipPosition == TipPosition.MouseBottomRightCorner ||
                tipPosition == TipPosition.MouseTopRightCorner ||
                tipPosition == TipPosition.MouseTopMiddle ||
                tipPosition == TipPosition.MouseLeftMiddle ||
                tipPosition == TipPosition.MouseRightMiddle ||
                tipPosition == TipPosition.MouseBottomMiddle;

            // Input.mousePosition is in screen pixels; for ScreenSpaceCamera it is projected to a
            // world point at the canvas plane distance so that it matches the world-space corners.
            var mousePos = Input.mousePosition;
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                // Switch to world coordinates
                mousePos.z = canvas.planeDistance;
                mousePos = camera.ScreenToWorldPoint(mousePos);
            }

            switch (tipPosition)
            {
                // The anchor is the top-right corner (index 2) and pivot (0,0) puts the tooltip's
                // bottom-left there, so it extends up and right; with tipOffset 10 it is pulled
                // back by (-10,-10) toward the trigger.
                case TipPosition.TopRightCorner:
                case TipPosition.MouseTopRightCorner:
                    offset = new Vector2(-1 * style.tipOffset, -1 * style.tipOffset);
                    pos = isMousePosition ? mousePos : triggerCorners[2];
                    tooltipRectTrans.pivot = new Vector2(0, 0);
                    // Corner cases take the sprite named for the opposite corner, the one touching
                    // the anchor.
                    bkgImage.sprite = style.bottomLeftCorner;
                    break;
                case TipPosition.BottomRightCorner:
                case TipPosition.MouseBottomRightCorner:
                    offset = new Vector2(-1 * style.tipOffset, 1 * style.tipOffset);
                    pos = isMousePosition ? mousePos : triggerCorners[3];
                    tooltipRectTrans.pivot = new Vector2(0, 1);
                    bkgImage.sprite = style.topLeftCorner;
                    break;
                case TipPosition.TopLeftCorner:
                case TipPosition.MouseTopLeftCorner:
                    offset = new Vector2(1 * style.tipOffset, -1 * style.tipOffset);
                    pos = isMousePosition ? mousePos : triggerCorners[1];
                    tooltipRectTrans.pivot = new Vector2(1, 0);
                    bkgImage.sprite = style.bottomRightCorner;
                    break;
                case TipPosition.BottomLeftCorner:
                case TipPosition.MouseBottomLeftCorner:
                    offset = new Vector2(1 * style.tipOffset, 1 * style.tipOffset);
                    pos = isMousePosition ? mousePos : triggerCorners[0];
                    tooltipRectTrans.pivot = new Vector2(1, 1);
                    bkgImage.sprite = style.topRightCorner;
                    break;
                case TipPosition.TopMiddle:
                case TipPosition.MouseTopMiddle:
                    offset = new Vector2(0, -1 * style.tipOffset);
                    // Midpoint of the top edge: with c1 (0,100) and c2 (200,100) the anchor is
                    // (100,100).
                    pos = isMousePosition ? mousePos : triggerCorners[1] + (triggerCorners[2] - triggerCorners[1]) / 2;
                    tooltipRectTrans.pivot = new Vector2(.5f, 0);
                    // Middle cases take the sprite named for the same side, unlike the corner
                    // cases.
                    bkgImage.sprite = style.topMiddle;
                    break;
                case TipPosition.BottomMiddle:
                case TipPosition.MouseBottomMiddle:
                    offset = new Vector2(0, 1 * style.tipOffset);
                    pos = isMousePosition ? mousePos : triggerCorners[0] + (triggerCorners[3] - triggerCorners[0]) / 2;
                    tooltipRectTrans.pivot = new Vector2(.5f, 1);
                    bkgImage.sprite = style.bottomMiddle;
                    break;
                case TipPosition.LeftMiddle:
                case TipPosition.MouseLeftMiddle:
                    offset = new Vector2(1 * style.tipOffset, 0);
                    pos = isMousePosition ? mousePos : triggerCorners[0] + (triggerCorners[1] - triggerCorners[0]) / 2;
                    tooltipRectTrans.pivot = new Vector2(1, .5f);
                    bkgImage.sprite = style.leftMiddle;
                    break;
                case TipPosition.RightMiddle:
                case TipPosition.MouseRightMiddle:
                    offset = new Vector2(-1 * style.tipOffset, 0);
                    pos = isMousePosition ? mousePos : triggerCorners[3] + (triggerCorners[2] - triggerCorners[3]) / 2;
                    tooltipRectTrans.pivot = new Vector2(0, .5f);
                    bkgImage.sprite = style.rightMiddle;
                    break;
            }

            // A tipPosition outside these cases leaves pos and offset at zero, which moves the
            // tooltip to the origin.
            tooltip.GameObject.transform.position = pos;
            // Because the position is reset just above on every call, the offset is applied once
            // per placement and does not pile up across calls.
            tooltipRectTrans.anchoredPosition += offset;
        }
    }
}
