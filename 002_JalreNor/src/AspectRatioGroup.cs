/*
 * Lays out a RectTransform's children in one row or column, each sized from the group's own height
 * (horizontal) or width (vertical) times aspectRatio, with spaceing as a fraction of that size
 * left as a gap after each child. setPositions first stretches the group's own anchors relative to
 * its parent so the whole run fits, then places each active child by anchors and anchoredPosition.
 * It runs once in Awake, and every frame as well when OnUpdate is set. An enabled LayoutGroup on
 * the same object is disabled, because it would overwrite these positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectRatioGroup : MonoBehaviour
{
    public float aspectRatio;

    public float spaceing;

    public orientation _Orientation;

    public bool OnUpdate;

    public enum orientation
    {
        Horizontal,
        Vertical
    }
    private void Awake()
    {
        if (base.isActiveAndEnabled)
        {
            if (base.GetComponent<LayoutGroup>() != null)
            {
                base.GetComponent<LayoutGroup>().enabled = false;
            }
            setPositions();
        }
    }
    private void Update()
    {
        if (OnUpdate)
        {
            setPositions();
        }
    }
    public void setPositions()
    {
        RectTransform rt = this.GetComponent<RectTransform>();
        if (base.GetComponent<LayoutGroup>() != null && (base.GetComponent<LayoutGroup>()).isActiveAndEnabled)
        {
            Debug.Log("Error: AspectRatioGroup is not compatiable with LayoutGroups. The Layout group was disabled.");
            base.GetComponent<LayoutGroup>().enabled = false;
        }
        float ChildHeight;
        if(_Orientation == orientation.Horizontal)
        {
            ChildHeight = rt.rect.height * aspectRatio;
            // Sets anchorMax.x so the group's width covers childCount steps of
            // ChildHeight*(spaceing+1), as a fraction of the parent's width. For example, height
            // 100, aspectRatio 0.5, spaceing 0.2 and 4 children give 4*60=240, which over a
            // 600-wide parent is 0.4. Inactive children are counted here, though the loops below
            // skip them.
            rt.anchorMax = new Vector2(base.transform.childCount * (ChildHeight * (spaceing + 1)) / this.transform.parent.GetComponent<RectTransform>().rect.width, rt.anchorMax.y);
        }
        else
        {
            ChildHeight = rt.rect.width * aspectRatio;
            // Vertical mirror of the above: anchorMin.y is moved down from 1, so the span from
            // anchorMin.y to 1 equals the total run length as a fraction of the parent's height.
            rt.anchorMin = new Vector2(rt.anchorMin.x, 1-(base.transform.childCount * (ChildHeight * (spaceing + 1)) / this.transform.parent.GetComponent<RectTransform>().rect.height));
        }
        
        float position = 0;
        if(_Orientation == orientation.Horizontal)
        {
            for (int child_i = 0; child_i < base.transform.childCount; child_i++)
            {
                RectTransform childrt = this.transform.GetChild(child_i).GetComponent<RectTransform>();
                if (!childrt.gameObject.activeSelf)
                {
                    continue;
                }
                childrt.anchorMin = new Vector2(0, 0);
                // Each child's anchor span is one child size across the group's width, and
                // anchoredPosition shifts it right by the running offset; sizeDelta 0 makes the
                // rect match the anchors exactly.
                childrt.anchorMax = new Vector2((rt.rect.height * aspectRatio) / rt.rect.width, 1);
                childrt.anchoredPosition = new Vector2(position, 0);
                childrt.sizeDelta = new Vector2(0, 0);
                // Only active children advance the offset, so hidden ones leave no gap.
                position += (ChildHeight * (spaceing + 1));
            }
        }
        else if(_Orientation == orientation.Vertical)
        {
            // Starting at one child size puts the first child's top at the group's top. Its
            // anchors cover 0 to ChildHeight from the bottom, and shifting it up by height minus
            // ChildHeight lifts it there.
            position = ChildHeight;
            for (int child_i = 0; child_i < base.transform.childCount; child_i++)
            {
                RectTransform childrt = this.transform.GetChild(child_i).GetComponent<RectTransform>();
                if (!childrt.gameObject.activeSelf)
                {
                    continue;
                }
                childrt.anchorMin = new Vector2(0, 0);
                childrt.anchorMax = new Vector2(1, (rt.rect.width * aspectRatio) / rt.rect.height);
                childrt.anchoredPosition = new Vector2(0, rt.rect.height -position);
                childrt.sizeDelta = new Vector2(0, 0);
                position += (ChildHeight * (spaceing + 1));
            }
        }
    }
}
