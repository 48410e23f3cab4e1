using UnityEngine;

public class OverlayScreenControler : MonoBehaviour {
    public bool startActive;
	// Use this for initialization
	void Start () {
        // Start runs on first enable, so the startActive state and the recentring apply only then.
        gameObject.SetActive(startActive);
        this.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
