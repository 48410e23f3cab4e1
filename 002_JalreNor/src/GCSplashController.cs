/*
 * Splash screen component that reports a Splash design event to GCAnalytics on start and loads
 * nextScene when switchScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GCSplashController : MonoBehaviour
{

	public string nextScene;

	void Start ()
	{
		Debug.Log ("SplashController Start");
		GCAnalytics.logDesignEvent("Splash");
	}

	public void switchScene ()
	{
		SceneManager.LoadScene (nextScene);
	}
}
