using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds lookup tables from each Mana kind to a tint colour and to an icon sprite, filled once in
/// Awake.
/// </summary>
public class UIConstants : Singleton<UIConstants>
{

    public Dictionary<Mana, Color> ManaColors = new Dictionary<Mana, Color>();
    public Dictionary<Mana, Sprite> ManaIcons = new Dictionary<Mana, Sprite>();
    /// <summary>
    /// Both dictionaries get an entry for each of these seven values in Awake.
    /// </summary>
    public enum Mana
    {
        White, Blue, Black, Red, Green, Colorless, Generic
    }

    /// <summary>
    /// Colour components as 0–255 integers in red, green, blue order, turned into Unity colours by
    /// ToColor.
    /// </summary>
    int[] whiteColor = new int[] { 246, 250, 248 };
    int[] greenColor = new int[] { 194, 210, 196 };
    int[] blackColor = new int[] { 185, 174, 173 };
    int[] blueColor = new int[] { 197, 223, 244 };
    int[] RedColor = new int[] { 248, 206, 189 };
    int[] colorless = new int[] { 209, 208, 208 };
    int[] genericColor = new int[] { 204, 194, 192 };

    public void Awake()
    {
        // Dictionary.Add throws on a repeated key, so these tables must be filled only once per
        // instance.
        ManaColors.Add(Mana.Red, ToColor(RedColor));
        ManaColors.Add(Mana.Black, ToColor(blackColor));
        ManaColors.Add(Mana.Blue, ToColor(blueColor));
        ManaColors.Add(Mana.Colorless, ToColor(colorless));
        ManaColors.Add(Mana.Green, ToColor(greenColor));
        ManaColors.Add(Mana.White, ToColor(whiteColor));
        ManaColors.Add(Mana.Generic, ToColor(genericColor));

        // Sprites come from a Resources folder; Resources.Load returns null for a path it cannot
        // find, and that null is stored as the icon.
        ManaIcons.Add(Mana.Black, Resources.Load<Sprite>("mana-button-on/b-mana-button-on"));
        ManaIcons.Add(Mana.Blue, Resources.Load<Sprite>("mana-button-on/u-mana-button-on"));
        ManaIcons.Add(Mana.Colorless, Resources.Load<Sprite>("mana-button-on/c-mana-button-on"));
        ManaIcons.Add(Mana.Green, Resources.Load<Sprite>("mana-button-on/g-mana-button-on"));
        ManaIcons.Add(Mana.Generic, Resources.Load<Sprite>("mana-button-on/d-mana-button-on"));
        ManaIcons.Add(Mana.Red, Resources.Load<Sprite>("mana-button-on/r-mana-button-on"));
        ManaIcons.Add(Mana.White, Resources.Load<Sprite>("mana-button-on/w-mana-button-on"));
        // Reads the Red icon's name, so a missing Red sprite makes Awake throw here.
        print(ManaIcons[Mana.Red].name);
    }

    

    private Color ToColor(int[] rgb)
    {
        // Scales each component to 0–1, e.g. 246 becomes about 0.965; the three-argument Color
        // gets an alpha of 1.
        return new Color(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f);
    }
}
