/*
 * Handles the three rating dialog buttons. "Never" and "rate now" set the show_rating_dialog
 * preference to 0, while "later" leaves it unchanged. Every choice then fires the PopOut trigger
 * and destroys the dialog.
 */
using UnityEngine;

public class RateThisAppDialogManager : MonoBehaviour
{
    public void neverRate()
    {
        PlayerPrefs.SetInt("show_rating_dialog", 0);
        cleanup();
    }

    public void rateNow()
    {
        PlayerPrefs.SetInt("show_rating_dialog", 0);
        Application.OpenURL("market://details?id=com.example.cardviewer");
        cleanup();
    }

    public void askLater()
    {
        cleanup();
    }

    private void cleanup()
    {						
        gameObject.GetComponent<Animator>().SetTrigger("PopOut");
		Destroy(gameObject);
	}
}
