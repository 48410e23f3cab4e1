/*
 * Rebuilds a Text label from a slider: optional original text, a tag chosen by the slider's
 * position, and the value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SliderLable : MonoBehaviour {

    public Slider theSlider;
    public bool useLableText = true;
    string lableText;
    public bool appendValue;
    public string[] tags;
    Text theText;
	// Use this for initialization
	void Start () {
        theText = GetComponent<Text>();
        // The original text is stored once so every rebuild starts from it rather than appending
        // to the last result.
        lableText = theText.text;
        if (theSlider.interactable == false)
        {
            // A disabled slider only gets the prefix here; later value changes still rebuild from
            // the stored label without it.
            theText.text = "(Disabled) "+ theText.text;
        }
        else
        {
            updateLable();
        }

        theSlider.onValueChanged.AddListener((a) => { updateLable(); });
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateLable()
    {
        if (useLableText){
            theText.text = lableText;
        }
        else
        {
            theText.text = string.Empty;
        }

        if(tags.Length > 0)
        {
            
            float perc = Mathf.InverseLerp(theSlider.minValue, theSlider.maxValue, theSlider.value);
            // Maps the slider's position to the nearest tag, e.g. range 0–10, value 4, 3 tags: 0.4
            // × 2 = 0.8, rounded to tags[1].
            int idx = Mathf.RoundToInt(Mathf.Lerp(0, tags.Length-1, perc));
            theText.text += tags[idx];

        }


        if (appendValue)
        {
            theText.text += " " + theSlider.value;
        }
            

    }
}
