/*
 * Keeps think settings for three game modes and ties them to a settings screen. ThinkSettings is a
 * value struct holding one mode's limits and its think times in seconds, saved to PlayerPrefs
 * under keys prefixed with the mode name. ThinkSettingsManager is a scene singleton that keeps one
 * copy per mode plus a current copy, pushes the current copy to the sliders, reads them back on
 * apply, and swaps copies when the dropdown changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mode's deck limits and think times; as a struct, every assignment copies it, and changing a
/// copy leaves the source unchanged.
/// </summary>
public struct ThinkSettings
{

    public enum Mode { Limited, Standard, Commander }
    public readonly Mode modeName;
    public int deckSize;
    public int gameTurns;
    public int minLands;
    public int maxLands;
    public int minCreatures;
    public int maxCreatures;
    public int ThinkTimeSeconds;
    public int ManaThinkTimeSeconds;
    //Think time slider values
    public static readonly int[] ThinkSVtoMin = new int[]{1, 2, 5, 10, 15, 20, 0};
    /// <summary>
    /// Minutes per mana think-time slider position; as in ThinkSVtoMin, the trailing 0 is the
    /// automatic setting, so index 2 means 5 minutes and index 4 means 0 seconds.
    /// </summary>
    public static readonly int[] ManaThinkSVtoMin = new int[]{1, 2, 5, 10, 0};

    //Think time slider values
    //0 = 1m 1s = 2m 2s = 5m 3s = 10m 4s = 15m 5s = 20m 6s = No Think

    public int ThinkTimeSliderValue
    {
        get
        {
            // Reverse lookup from seconds to slider index: 300 seconds matches 5 * 60 at index 2,
            // while seconds matching no entry give -1.
            for (int i = 0; i < ThinkSVtoMin.Length; i++)
            {
                
                if (ThinkTimeSeconds == ThinkSVtoMin[i] * 60)
                {
                    return i;
                }
            }
            Debug.Log("It seems like a custom Think time is set so -1 will be returned.");
            return -1;
        }
        set
        {
            
            // Turns a slider index into seconds, e.g. index 3 gives 10 * 60 = 600; the index must
            // lie in 0..6 or the array access throws.
            ThinkTimeSeconds = ThinkSVtoMin[value]*60;
        }
    }
    //Mana Think Time Sliders

    public int ManaThinkTimeSliderValue
    {
        get
        {
            for (int i = 0; i < ManaThinkSVtoMin.Length; i++)
            {

                if (ManaThinkTimeSeconds == ManaThinkSVtoMin[i] * 60)
                {
                    return i;
                }
            }
            Debug.Log("It seems like a custom Think time is set so -1 will be returned.");
            return -1;
        }
        set
        {

            ManaThinkTimeSeconds = ManaThinkSVtoMin[value] * 60;
        }
    }
    /// <summary>
    /// The chained this() zeroes every field first, so all limits stay 0 until set or loaded.
    /// </summary>
    public ThinkSettings( Mode name) : this()
    {
        modeName = name;
    }
    public ThinkSettings(Mode name, int[] prams) : this()
    {
        // Order is deckSize, gameTurns, minLands, maxLands, minCreatures, maxCreatures, think
        // seconds, mana think seconds; the mode itself is not part of the array.
        if (prams.Length != 8)
        {
           throw (new ArgumentException("Must contain all 8 pamters in the correct order", "prams"));
        }
        this.modeName = name; //just some small precaution
        deckSize = prams[0];
        gameTurns = prams[1];
        minLands = prams[2];
        maxLands = prams[3];
        minCreatures = prams[4];
        maxCreatures = prams[5];
        ThinkTimeSeconds = prams[6];
        ManaThinkTimeSeconds = prams[7];

    }

    public override string ToString()
    {
        int[] Values = getAllSettings();
        string[] Names = getAllSettingNames();
        string value = string.Empty;
        for (int i = 0; i < Values.Length; i++)
        {
            value += Names[i] + ": " + Values[i] + "\n";
        }
        return value;

    }

    public int[] getAllSettings()
    {
        return new int[]{(int)modeName, deckSize, gameTurns, minLands, maxLands, minCreatures, maxCreatures, ThinkTimeSeconds, ManaThinkTimeSeconds}; //even though modeName is also stored seperatly in the instance when being Saved or passed around 
    } // this method is because my CSV writing thing wants to write it too.

    public string[] getAllSettingNames()
    { //so that i can be written to a csv file correctly
        return new string[]{"modeName", "deckSize", "gameTurns", "minLands", "maxLands", "minCreatures", "maxCreatures", "ThinkTimeSeconds", "ManaThinkTimeSeconds" };
    }
    /// <summary>
    /// Keys are the enum name plus a suffix, e.g. 'LimitedDeckSize'. A missing key reads as 0;
    /// think times are stored as slider indexes, so an absent one becomes index 0, that is 60
    /// seconds.
    /// </summary>
    public void loadFromPrefs()
    {
        deckSize = PlayerPrefs.GetInt(modeName + "DeckSize");
        gameTurns = PlayerPrefs.GetInt(modeName + "GameTurns");
        minLands = PlayerPrefs.GetInt(modeName + "MinLands");
        maxLands = PlayerPrefs.GetInt(modeName + "MaxLands");
        minCreatures = PlayerPrefs.GetInt(modeName + "MinCreatures");
        maxCreatures = PlayerPrefs.GetInt(modeName + "MaxCreatures");
        ThinkTimeSliderValue = PlayerPrefs.GetInt(modeName + "ThinkTimeSV");
        ManaThinkTimeSliderValue = PlayerPrefs.GetInt(modeName + "ManaThinkTimeSV");



    }
    public void SaveToPrefs()
    {
        PlayerPrefs.SetInt(modeName + "DeckSize", deckSize);
        PlayerPrefs.SetInt(modeName + "GameTurns", gameTurns);
        PlayerPrefs.SetInt(modeName + "MinLands", minLands);
        PlayerPrefs.SetInt(modeName + "MaxLands", maxLands);
        PlayerPrefs.SetInt(modeName + "MinCreatures", minCreatures);
        PlayerPrefs.SetInt(modeName + "MaxCreatures", maxCreatures);
        PlayerPrefs.SetInt(modeName + "ThinkTimeSV", ThinkTimeSliderValue);
        PlayerPrefs.SetInt(modeName + "ManaThinkTimeSV", ManaThinkTimeSliderValue);

        PlayerPrefs.Save();
    }
}

public class ThinkSettingsManager : MonoBehaviour
{
    private static ThinkSettingsManager _instance;

    private ThinkSettings LimitedSettings;
    private ThinkSettings StandardSettings;
    private ThinkSettings CommanderSettings;
    private ThinkSettings CurrentModeSettings;

    //Tied to UI
    public Dropdown modeDropDown;
    public Toggle EndEarlyToggle;
    public Slider MinCS;
    public Slider MaxCS;
    public Slider MinLS;
    public Slider MaxLS;
    public Slider GTS;
    public Slider TTS;
    public Slider MTTS;
    //could be used to set other, but similar, scenes
    public static ThinkSettings CurrentSettings
    {
        // Goes through instance, so it can find and set up the manager; callers get a copy, and
        // changing it does not affect the manager.
        get
        {
            return instance.CurrentModeSettings;
        }
    }
    /// <summary>
    /// True only inside LoadSettings while it moves the dropdown, so ModeChange does not save the
    /// sliders then.
    /// </summary>
    bool skipModeChangeEvent = false;//skips the modeChangeEvent 

    //Creates default Prams
     #region DefaultSet
    private readonly ThinkSettings defaultLimited = new ThinkSettings(ThinkSettings.Mode.Limited, new int[]{ 40, 8, 16, 18, 12, 23, 120, 60 });
    /// <summary>
    /// These readonly defaults are never written, so ApplyDefaultSettings can copy them back. Think
    /// values are whole table entries in seconds, e.g. Commander's 300 is slider index 2.
    /// </summary>
    private readonly ThinkSettings defaultStandard = new ThinkSettings(ThinkSettings.Mode.Standard, new int[]{ 60, 6, 20, 26, 15, 40, 120, 120 });
    private readonly ThinkSettings defauldCommander = new ThinkSettings(ThinkSettings.Mode.Commander, new int[]{ 100, 14, 36, 41, 25, 60, 300, 120 });
	#endregion

    /// <summary>
    /// Finds the manager once and throws if the scene has none. It sizes each think slider to its
    /// table (7 entries give max 6, 5 give max 4), labels it, and keeps the object across scene
    /// loads.
    /// </summary>
    private static void Init()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<ThinkSettingsManager>();
            if (_instance == null)
            {
                throw new Exception("Error No ThinkSettingsManager found in scene, One should be added and sliders should be hooked up.");
            }
            _instance.TTS.maxValue = ThinkSettings.ThinkSVtoMin.Length - 1;//Sets Max Value
            _instance.setTags(_instance.TTS.transform.parent.GetComponentInChildren<SliderLable>(), ThinkSettings.ThinkSVtoMin);
            _instance.MTTS.maxValue = ThinkSettings.ManaThinkSVtoMin.Length - 1;//Sets Max Value
            _instance.setTags(_instance.MTTS.transform.parent.GetComponentInChildren<SliderLable>(), ThinkSettings.ManaThinkSVtoMin);

            DontDestroyOnLoad(_instance.gameObject);
        }
    }
    /// <summary>
    /// The loop stops before the last entry because that 0 is the automatic choice, so ThinkSVtoMin
    /// gives '(for 1 minute)' through '(for 20 minute)', then '(Automatic)'.
    /// </summary>
    private void setTags(SliderLable lable, int[] values)
    {
        string[] tags = new string[values.Length];
        for (int i = 0; i < values.Length - 1; i++)
        {
            tags[i] = "(for " + values[i] + " minute)"; //values[i] is the minutes
        }
        tags[values.Length - 1] = "(Automatic)";

        lable.tags = tags;
    }

    //if having an instance attached is not getting initalized, just try ThinkSettingsManager.instance.YourAction()
    public static ThinkSettingsManager instance
    {
        get
        {
            Init(); //this takes away the need to add it to every scene wihtout an instance attached to it and it has set defultValues
            return (_instance);
        }
    }

    public static bool EndThinkEarly
    {
        get
        {
            // Stored as a string, with 'true' as the default when the key is missing; any stored
            // text other than 'true' reads as false.
            string value = PlayerPrefs.GetString("EndThinkEarly", "true");
            if (value == "true")
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetString("EndThinkEarly", "true");
            }
            else
            {
                PlayerPrefs.SetString("EndThinkEarly", "false");
            }
            PlayerPrefs.Save();
        }
    }

    public string CurrentGameMode
    {
        get
        {
            return CurrentModeSettings.modeName.ToString();
        }
    }
    public ThinkSettings.Mode CurrentGameModeEnum
    {
        get
        {
            return CurrentModeSettings.modeName;
        }
    }

    public void Awake()
    {
        // The first Awake sets up the singleton; a later manager removes only its own component,
        // not its GameObject, and stops before touching any settings.
        if (_instance == null)
        {
            Init();
        }
        else if (_instance != this)
        {
            //If one is already alive, then we dont need another
            Destroy(this);
            return;
        }
        // Struct assignment copies the defaults, so loading prefs into these fields below leaves
        // the readonly defaults as they were.
        LimitedSettings = defaultLimited;
        CommanderSettings = defauldCommander;
        StandardSettings = defaultStandard;
        // A stored 'Last Mode' means an earlier run saved all three modes, so each is reloaded and
        // the last one is shown.
        if (PlayerPrefs.GetString("Last Mode", string.Empty) != string.Empty)
        {
            print("Found Prefs");
            //AttemptToLoadSavedSettingsPrefs
            StandardSettings.loadFromPrefs();
            CommanderSettings.loadFromPrefs();
            LimitedSettings.loadFromPrefs();
            LoadSettingByName(PlayerPrefs.GetString("Last Mode"));
        }
        else
        {
            print("There are not Prefs???");
            //Sets limited as first setting ever if there are no Prefs
            CurrentModeSettings = LimitedSettings;
            PlayerPrefs.SetString("Last Mode", CurrentGameMode);
            LoadSettingByName(PlayerPrefs.GetString("Last Mode"));
            StandardSettings.SaveToPrefs();
            CommanderSettings.SaveToPrefs();
            LimitedSettings.SaveToPrefs();
            
        }


        EndEarlyToggle.isOn = EndThinkEarly;
    }


    public void SetEndThinkEarly(bool value)
    {
        EndThinkEarly = value;
    }

    /// <summary>
    /// Reads the sliders into CurrentModeSettings and saves it, then copies it into the per-mode
    /// field with the matching name, so that a later switch back loads the edited values.
    /// </summary>
    public void ApplySettingsFromSliders()
    {
        //Called when button is pressed
        setSettingsfromSliders();
        CurrentModeSettings.SaveToPrefs();
        //Make sure settings are not lost
        if (CurrentModeSettings.modeName.ToString().ToLower().Contains("commander"))
        {
            CommanderSettings = CurrentModeSettings;
        }
        else if (CurrentModeSettings.modeName.ToString().ToLower().Contains("standard"))
        {
            StandardSettings = CurrentModeSettings;
        }
        else if (CurrentModeSettings.modeName.ToString().ToLower().Contains("limited"))
        {
            LimitedSettings = CurrentModeSettings;
        }
        LoggingUtils.Log(SettingsLog());
    }
    /// <summary>
    /// Loads the Settig by string name.
    /// </summary>
    /// <param name="modeName">Mode name.</param>
    /// <returns><c>true</c>, if settings were chaged, <c>false</c> otherwise.</returns>
    private bool LoadSettingByName(string modeName)
    {

        // The name is matched case-insensitively, so both 'Limited' from prefs and 'limited' from
        // ModeChange work; any other name changes nothing and returns false.
        switch (modeName.ToLower())
        {
            case "commander":
                LoadSettings(CommanderSettings);
                break;
            case "standard":
                LoadSettings(StandardSettings);
                break;
            case "limited":
                LoadSettings(LimitedSettings);
                break;
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// Loads the Settig by setting.
    /// </summary>
    /// <param name="settings">Mode</param>
    private void LoadSettings(ThinkSettings settings)
    {
        CurrentModeSettings = settings;
        // Setting modeDropDown.value raises the dropdown's change event when the value differs;
        // with the flag set, a ModeChange reached that way skips ApplySettingsFromSliders, so the
        // old mode's slider values are not saved into the new mode.
        skipModeChangeEvent = true;
        for (int i = 0; i < modeDropDown.options.Count; i++)
        {
            // Picks the first option whose text contains the enum name, case-sensitive; if none
            // does, the dropdown stays where it was.
            if (modeDropDown.options[i].text.Contains(CurrentGameMode))
            {
                modeDropDown.value = i;
                break;
            }
        }
        skipModeChangeEvent = false;
        // Maximums are raised before values are set because a Slider clamps its value to its
        // range: after Limited (max 40), Commander's 41 max lands would otherwise become 40.
        setDeckSize(CurrentModeSettings.deckSize);
        changeSliderValues();
        PlayerPrefs.SetString("Last Mode", CurrentGameMode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// For use with the dropdown It gets a string name of the mode, then loads that setting.
    /// </summary>
    /// <param name="DropDownValue">The value the drop down is currently at.</param>
    public void ModeChange( int DropDownValue)
    {
        // Edits on screen are first saved to the mode being left; any option text lacking
        // 'commander' or 'standard' then loads Limited.
        if (!skipModeChangeEvent)
        {
            ApplySettingsFromSliders();
        }
        string modeName = modeDropDown.options[DropDownValue].text;

        if (modeName.ToLower().Contains("commander"))
        {
            LoadSettingByName("commander");

        }
        else if (modeName.ToLower().Contains("standard"))
        {
            LoadSettingByName("standard");
        }
        else
        {
            LoadSettingByName("limited");
        }
    }



    public void ApplyDefaultSettings()
    {
        // Only the current mode is reset: the defaults go to the sliders, and
        // ApplySettingsFromSliders reads them back, saves them and stores them in the per-mode
        // field.
        switch (CurrentGameMode.ToLower())
        {
            case "commander":

                    CurrentModeSettings = defauldCommander;
                break;
            case "standard":
                    CurrentModeSettings = defaultStandard;
            
                break;

            case "limited":
                    CurrentModeSettings = defaultLimited;
                break;
            default:
                return;

        }
        changeSliderValues();
        ApplySettingsFromSliders();
    }
    /// <summary>
    /// Sets the settings from sliders.
    /// Note! This does not apply anything, that is what ApplySettingsFromSliders.
    /// This method really just gets the values and should really be private
    /// </summary>
    public void setSettingsfromSliders()
    {
        // Sliders hold floats, so each value is rounded; deckSize and modeName are not read from
        // any slider.
        CurrentModeSettings.minLands = Mathf.RoundToInt(MinLS.value);
        CurrentModeSettings.maxLands = Mathf.RoundToInt(MaxLS.value);
        CurrentModeSettings.minCreatures = Mathf.RoundToInt(MinCS.value);
        CurrentModeSettings.maxCreatures = Mathf.RoundToInt(MaxCS.value);
        CurrentModeSettings.gameTurns = Mathf.RoundToInt(GTS.value);
        // The think sliders hold indexes, which the setters turn into seconds, e.g. a TTS value of
        // 4 stores 900.
        CurrentModeSettings.ThinkTimeSliderValue = Mathf.RoundToInt(TTS.value);
        CurrentModeSettings.ManaThinkTimeSliderValue = Mathf.RoundToInt(MTTS.value);
    }

    /// <summary>
    /// Changes the slider values to the current settings.
    /// Note! This does not change the settings, just the values on the sliders.
    /// </summary>
    public void changeSliderValues()
    {
        MinLS.value = CurrentModeSettings.minLands;
        MaxLS.value = CurrentModeSettings.maxLands;
        MinCS.value = CurrentModeSettings.minCreatures;
        MaxCS.value = CurrentModeSettings.maxCreatures;
        GTS.value = CurrentModeSettings.gameTurns;
        TTS.value = CurrentModeSettings.ThinkTimeSliderValue;
        MTTS.value = CurrentModeSettings.ManaThinkTimeSliderValue;

    }
    public void setDeckSize(int size)
    {
        // Land and creature counts are capped at the deck size, e.g. 60 for Standard.
        Slider[] howManyAreCardsSliders = {MaxCS, MinCS, MaxLS, MinLS};
        foreach (Slider s in howManyAreCardsSliders)
        {
            s.maxValue = size;
        }
    }
    public string SettingsLog()
    {
        string LogedSettings = "Current Settings:";
        LogedSettings += "\nModeName = " + CurrentSettings.modeName.ToString();
        LogedSettings += "\ndeckSize = " + CurrentSettings.deckSize.ToString();
     
        LogedSettings += "\nLands = " + CurrentSettings.minLands + " - " + CurrentSettings.maxLands;
        LogedSettings += "\nCreatures = " + CurrentSettings.minCreatures + " - " + CurrentSettings.maxCreatures;
        LogedSettings += "\nGameTurns = " + CurrentSettings.gameTurns.ToString();
        LogedSettings += "\nThinkTime = " + CurrentSettings.ThinkTimeSeconds.ToString();
        LogedSettings += "\nMantaThinkTime= " + CurrentSettings.ManaThinkTimeSeconds.ToString();
        return LogedSettings;
    }




}
