using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System;

/// <summary>
/// Shows the current language from the game data on the language button when it starts.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	public GameObject soundOff;
	public GameObject soundOn;
    public Text languageButtonText;

	/// <summary>
	/// Adds a SettingsManager object only when none is found among loaded objects.
	/// </summary>
	static void init()
	{
		if (Object.FindObjectOfType(typeof(SettingsManager)) == null){
			Instantiate(new GameObject("SettingsManager",new Type[]{ typeof(SettingsManager)}));
        }
    }

    private void Start()
    {
        languageButtonText.text = GameStateManagerFactory.instance.getGameData().getCurrentLanguage();
    }

	public void toggleSound()
	{
		
	}
}
