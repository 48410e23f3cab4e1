/*
 * Keeps a min slider from exceeding a max slider by listening to both sliders' value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PairedSlider : MonoBehaviour {
    public Slider MinSlider;
    public Slider MaxSlider;
	// Use this for initialization
	void Start () {
        // Moving min above max drags max up; moving max below min drags min down. The value
        // written back fires the other listener, which then sees equal values and stops.
        MinSlider.onValueChanged.AddListener((a) => { capMaxSlider(); });
        MaxSlider.onValueChanged.AddListener((a) => { capMinSlider(); });

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setPairMaxToValue()
    {

    }

    public void setPairMinToValue()
    {

    }

    void capMinSlider()
    {
        if (MinSlider.value > MaxSlider.value)
            MinSlider.value = MaxSlider.value;
    }

    void capMaxSlider()
    {
        if (MinSlider.value > MaxSlider.value)
            MaxSlider.value = MinSlider.value;
    }
}
