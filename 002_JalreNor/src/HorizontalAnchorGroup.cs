/*
 * Places every child side by side along the x axis by rewriting its anchors, once in Awake or
 * whenever SetAnchors is called.
 */
using UnityEngine;

public class HorizontalAnchorGroup : MonoBehaviour {

	public float spaceing;
	public bool FixedAspect;
	public float AspectRatio;
	public bool ResetSize, ResetAncorHeight;

	void Awake () {
		if(isActiveAndEnabled == true)  SetAnchors();
	}
	
	public void SetAnchors () {
		    // Each child gets an equal share of the width minus the gap, e.g. 4 children with
		    // spaceing 0.02 get 0.23 each, starting at 0, 0.25, 0.5 and 0.75.
		    float width = (1f/transform.childCount) - spaceing;
		if(FixedAspect)
		{
			// With a fixed aspect the share instead comes from the parent's height times
			// AspectRatio, as a fraction of the parent's width.
			width = GetComponent<RectTransform>().rect.height *AspectRatio / GetComponent<RectTransform>().rect.width;
			print("AD"+ width);
		} 
		Vector2 AncorYPoints = new Vector2(0,1);
		float pos = 0f;

			for(int i =0; i < transform.childCount; i++) {
				RectTransform child = transform.GetChild(i).GetComponent<RectTransform>();
			// Unless ResetAncorHeight is set, each child keeps its own vertical anchors; otherwise
			// it spans 0 to 1.
			if(!ResetAncorHeight) AncorYPoints = new Vector2(child.anchorMin.y,child.anchorMax.y);
			if(ResetSize) {
				child.anchoredPosition = new Vector2(0,0);
				child.sizeDelta = new Vector2(1,1);
			};
				child.anchorMin = new Vector2(pos,AncorYPoints.x);
				child.anchorMax = new Vector2(pos+width,AncorYPoints.y);
				pos += width + spaceing;
			}
	}

	// Update is called once per frame
	void Update () {
	    
	}
}
