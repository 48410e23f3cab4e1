/*
 * Drives a card info panel: a static instance, a list of star images shown in proportion to a
 * rank, and a slider whose value is snapped and passed to RankManager along with the card name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class InfoPanelManager : MonoBehaviour {
    public UnityEngine.UI.Text CardName;
    public Text Desctiption;
    public Text Rarity;
    public Text Rank;
    public Slider StarsSlider;

    public List<GameObject> stars;

    private static InfoPanelManager _instance;
    /// <summary>
    /// Stays null until the first panel's Start runs.
    /// </summary>
    public static InfoPanelManager instance
    {
        get
        {
            return _instance;
        }
    }

    public void  Start () {
        // Any later panel destroys itself so the first one remains the instance.
        if(_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;

        stars = new List<GameObject>();
        // Stars are gathered row by row in hierarchy order from StarsContainer/StarsPanel under
        // the first child; that order decides which stars light first.
        Transform starsPanel = this.transform.GetChild(0).Find("StarsContainer").Find("StarsPanel");
        foreach (Transform row in starsPanel)
        {
            foreach(Transform child in row)
            {
                stars.Add(child.gameObject);
            }
        }
        StarsSlider.maxValue = (float)RankManager.MaxRank;
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void ShowStars(float rank)
    {   
        
        // Rank as a fraction of MaxRank, scaled to a star count: with MaxRank 10 and 8 stars, rank
        // 6 gives 0.6, 4.8, then 5 lit stars.
        float perc = Mathf.InverseLerp(0, (float)RankManager.MaxRank, rank);
        int litStars = Mathf.RoundToInt(Mathf.Lerp(0, stars.Count,perc));
        for (int i = 0; i < stars.Count; i++)
        {
            if(i < litStars)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }

    public void OnStarsSliderChange()
    {
        ShowStars(StarsSlider.value);
         //round value
        float unit = (float)RankManager.MaxRank / stars.Count;
        // Snaps to whole-star steps: with MaxRank 10 and 8 stars the unit is 1.25, so 6 becomes
        // round(4.8) × 1.25 = 6.25.
        float value = Mathf.Round(StarsSlider.value / unit) * unit;

        Singleton<RankManager>.Instance.ApplyRank(value,CardName.text);
    }
    
    
}
