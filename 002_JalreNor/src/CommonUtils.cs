/*
 * Static helpers for Unity UI code: a screen-size test that treats a diagonal of six inches or
 * more as a tablet, a RectTransform shift, and a recursive search for a descendant by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public static class CommonUtils
{

	public static bool isTablet(){
		float width = Screen.width;
		float height = Screen.height;
		float dpi = Screen.dpi;

		// Diagonal in inches from pixel sizes over dpi, e.g. 1080x1920 at 400 dpi gives sqrt(2.7²
		// + 4.8²) ≈ 5.5, so not a tablet; if Screen.dpi reports 0 the quotients become infinite
		// and the test returns true.
		double screenInches = System.Math.Sqrt(System.Math.Pow(((double)width/dpi), 2) + System.Math.Pow(((double)height/dpi), 2));
		
		return screenInches >= 6.0;
	}

 
    public static void ChangeOffset(GameObject gameObj, float x, float y)
    {
        RectTransform theRectTransform = gameObj.GetComponent<RectTransform>();
        Vector2 theVector2 = new Vector2(x, y);

        // Giving both corner offsets the same vector keeps the anchor-defined size and moves the
        // rect by (x, y).
        theRectTransform.offsetMin = theVector2;
        theRectTransform.offsetMax = theVector2;
    }
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        int count = fromGameObject.transform.childCount;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            children.Add(fromGameObject.transform.GetChild(i));
        }

        // Depth-first: each child is checked and then fully searched before its next sibling, so
        // the first match in that order wins; the start object itself is never compared, and null
        // means no match.
        foreach (var child in children)
        {
            if (child.gameObject.name == withName)
            {
                return child.gameObject;
            }
            else
            {
                GameObject match = getChildGameObject(child.gameObject, withName);
                if (match != null)
                {
                    return match;
                }

            }
        }
        return null;
    }
}
