using UnityEngine;
using UnityEngine.UI;

public class OneTimeFontAdjustment : MonoBehaviour
{
    private Text selfText;
    private bool referenceAdusted = false;
    public Text referenceText;
    private OneTimeFontAdjustment referenceScript;


    private void Start()
    {
        selfText = GetComponent<Text>();
        if (referenceText != null)
        {
            referenceScript = referenceText.gameObject.GetComponent<OneTimeFontAdjustment>();
        }
    }

    private void Update()
    {
        // The reference must also carry OneTimeFontAdjustment, or this dereference fails.
        if (referenceText != null && referenceScript.isReferenceAdjusted())
        {
            // Copies the reference's best-fit size so both texts end up the same size; best fit is
            // turned off so that this size is the one used.
            selfText.fontSize = referenceText.cachedTextGenerator.fontSizeUsedForBestFit;
            selfText.resizeTextForBestFit = false;
            gameObject.GetComponent<OneTimeFontAdjustment>().enabled = false;
        }
        else if(!referenceAdusted)
        {
            // Reads 0 before the first layout pass, so the size is locked in only once a positive
            // value appears.
            int bestFitSize = selfText.cachedTextGenerator.fontSizeUsedForBestFit;
            if (bestFitSize > 0)
            {
                selfText.fontSize = bestFitSize;
                // Turning best fit off keeps later text changes from resizing this text again.
                selfText.resizeTextForBestFit = false;
                referenceAdusted = true;
            }
        }
    }

    public bool isReferenceAdjusted()
    {
        return referenceAdusted;
    }
}
