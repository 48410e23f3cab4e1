using Newtonsoft.Json.Linq;
using System;

public class BaseGameData
{
    /// <summary>
    /// These private fields are serialized only because of JsonProperty.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute] private int launch_count;

    [Newtonsoft.Json.JsonPropertyAttribute] private int last_update_script;
    [Newtonsoft.Json.JsonPropertyAttribute] private String language;

    /// <summary>
    /// Defaults for fresh data. Deserialized values replace them.
    /// </summary>
    public BaseGameData()
    {
        //setup deaults here..

        //Game Data Script Version
        this.launch_count = 1;
        this.last_update_script = 0;

        this.language = "English";
    }

    public void loadGameData()
    {
    }

    //Meant to be updated externally from this class.
    public void bumpLaunchCount()
    {
        // Callers bump this themselves; nothing in this class increments it on its own.
        this.launch_count++;
    }

    public int getLaunchCount()
    {
        return this.launch_count;
    }

    //Get should not conatin any update logic for our game state.
    public String getCurrentLanguage()
    {
        return this.language;
    }

    public void setCurrentLanguage(String lang)
    {
        this.language = lang;
    }

    public int getLastUpdateScript()
    {
        return this.last_update_script;
    }

    //Intended update methods
    public void bumpLastUpdateScript()
    {
        this.last_update_script++;
    }

    public void derivedUpdate()
    {
    }
}
