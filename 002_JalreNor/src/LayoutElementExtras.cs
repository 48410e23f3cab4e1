/*
 * Keeps a sibling LayoutElement's preferred and minimum sizes tied to rect sizes, and reports size
 * changes each frame through a UnityEvent and a plain delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(LayoutElement))]
public class LayoutElementExtras : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; every setter writes to it, so none may run before Awake.
    /// </summary>
    LayoutElement LE;
    public UnityEvent OnSizeChage;
    public action OnSizeChangeAction;
    /// <summary>
    /// When true, Update pins preferred height to factor × width on every frame, overriding any
    /// other preferred-height call.
    /// </summary>
    public bool preferedHeightAR = true;
    /// <summary>
    /// Multiplier used by every setter that takes the instance factor, e.g. 0.5 on a 200-wide rect
    /// gives a preferred height of 100.
    /// </summary>
    public float factor = 1;
    public delegate void action();
    /// <summary>
    /// Last rect and screen sizes seen by Update, compared each frame to detect changes.
    /// </summary>
    Vector2 lastSize;
    Vector2 LastScreenSize;
    Rect myRect;

    void OnMouseEnter()
    {
       
    }
    
    // Update is called once per frame
    void Update()
    {
        // lastSize starts at zero, so the callbacks fire on the first frame for any non-empty
        // rect. Screen size is checked only when the rect size is unchanged. The rect is read
        // again every frame.
        myRect = GetComponent<RectTransform>().rect;
        if(lastSize.x != myRect.width || lastSize.y != myRect.height)
        {
            if (OnSizeChage != null) OnSizeChage.Invoke();
            if (OnSizeChangeAction != null) OnSizeChangeAction();
            lastSize.x = myRect.width;
            lastSize.y = myRect.height;
        }
        else if (LastScreenSize.x != Screen.width || LastScreenSize.y != Screen.height)
        {
            if (OnSizeChage != null) OnSizeChage.Invoke();
            if (OnSizeChangeAction != null) OnSizeChangeAction();
            LastScreenSize.x = Screen.width;
            LastScreenSize.y = Screen.height;
        }


        // Runs after change detection, so a new preferred height is only seen as a size change on
        // a later frame.
        if (preferedHeightAR)
        {
            setPreferedHeightToWidth();
        }
        
    }

    void Start()
    {
    }

    void Awake()
    {
        LE = GetComponent<LayoutElement>();
        myRect = GetComponent<RectTransform>().rect;
    }
    public void SetMin(float value)
    {
        // Minimum height is the given value scaled by factor.
        LE.minHeight = value * factor ;
        
    }
    
    public void setPreferdedWidthToHeight(bool useInstaceFactor = true, float value = 1) {
        // With useInstaceFactor true the value argument is ignored and factor is used instead.
        if (useInstaceFactor) value = factor;
        LE.preferredWidth = value * this.gameObject.GetComponent<RectTransform>().rect.height;
    }

    public void setPreferedHeightToWidth(bool useInstaceFactor = true, float value = 1) {
        if (useInstaceFactor) value = factor;
        LE.preferredHeight = value * this.gameObject.GetComponent<RectTransform>().rect.width;
    }

    public void setPreferedHeightToParent(float value)
    {
        // Height comes from the parent, so this needs a parent with a RectTransform.
        LE.preferredHeight = value * transform.parent.GetComponent<RectTransform>().rect.height;
    }

    public void setPreferedHeightToParent()
    {
        // Same as above with factor as the multiplier.
        setPreferedHeightToParent(factor);
    }
    public void setPreferedHeightTo(RectTransform rectT, bool useInstaceFactor = true, float value = 1)
    {
        if (useInstaceFactor) value = factor;
        // Ties this element's preferred height to any other rect's current height, read once at
        // call time.
        LE.preferredHeight = value * rectT.rect.height;
    }

    public void setPreferedWidthToParent(float value)
    {
        LE.preferredWidth = value * transform.parent.GetComponent<RectTransform>().rect.width;
    }

    public void setPreferedWidthToParent()
    {
        // Same as above with factor as the multiplier.
        setPreferedWidthToParent(factor);
    }
    public void setPreferedWidthTo(RectTransform rectT, bool useInstaceFactor = true, float value = 1)
    {
        if (useInstaceFactor) value = factor;
        LE.preferredWidth = value*rectT.rect.width;
        print(value * rectT.rect.width);
    }
}
