/*
 * Each frame, waits until the reference text's best-fit size is known (greater than 0), copies it
 * as this text's maximum best-fit size, then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontAdjustmentPerReference : MonoBehaviour
{
    public Text reference;
    public FontSize fontSize;
    private void Update()
    {
        if (reference != null)
        {
            adjustFontAndDisable(reference.cachedTextGenerator.fontSizeUsedForBestFit);
        }
    }

    private void adjustFontAndDisable(int newFontSize)
    {
        if (newFontSize > 0)
        {
            gameObject.GetComponent<Text>().resizeTextMaxSize = newFontSize;
            gameObject.GetComponent<FontAdjustmentPerReference>().enabled = false;
        }
    }
}
