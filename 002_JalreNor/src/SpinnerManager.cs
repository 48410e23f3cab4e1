/*
 * Shows or hides a spinner panel that starts hidden, and logs each call only in debug builds.
 */
using UnityEngine;

public class SpinnerManager : MonoBehaviour
{
    public GameObject spinnerDisplayPanel;

    private void Start()
    {
        spinnerDisplayPanel.SetActive(false);
    }

    public void showSpinner()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Got to the spinner");
        spinnerDisplayPanel.SetActive(true);
    }

    public void hideSpinner()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Got to the spinner");
        spinnerDisplayPanel.SetActive(false);
    }
}
