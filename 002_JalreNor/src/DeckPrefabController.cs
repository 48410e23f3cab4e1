/*
 * Fills one deck list entry from its name, card count and colour letters, and opens that deck in
 * the deck builder when "view details" is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeckPrefabController : MonoBehaviour
{
    private Deck deck;

    public Text nameText;
    public Text hiddenIdText;
    public Text totalDeckCardCount;
    public Text lastModifiedDateText;
    public GameObject deckColorPanel;

    /// <summary>
    /// Prefixes the object name with "(Deck)" and shows the count as "Cards: n".
    /// </summary>
    public void init(string name, string cardCount, string colors)
    {
        gameObject.name = "(Deck)" + name;
        nameText.text = name;
        totalDeckCardCount.text = "Cards: " + cardCount;
        setDeckColor(colors);
    }

    public void onViewDetailsClick()
    {
        // The deck's display name is what is passed as its id to the builder scene.
        DeckBuilderController.DeckId = nameText.text;
        GCSceneManager.switchSceneStatic("DeckBuilder");
    }

    /// <summary>
    /// Colours child i of the panel by letter i, so "WU" makes child 0 white and child 1 blue. A
    /// 'C' makes the slot clear and shows a ◊ in its Text child; unknown letters are clear. Errors
    /// are logged and the loop moves on, for example when there are fewer children than letters.
    /// </summary>
    public void setDeckColor(string deckColorStr)
    {
        for (int i = 0; i < deckColorStr.Length; i++)
        {
            Color color = new Color();
            switch (deckColorStr[i])
            {
                case 'G':
                    color = Color.green;
                    break;
                case 'R':
                    color = Color.red;
                    break;
                case 'W':
                    color = Color.white;
                    break;
                case 'B':
                    color = Color.black;
                    break;
                case 'U':
                    color = Color.blue;
                    break;
                case 'C':
                    color = Color.clear;
                    try
                    {
                        deckColorPanel.transform.GetChild(i).Find("Text").GetComponent<Text>().text = '◊'.ToString();
                    }
                    catch (Exception e)
                    {
                        LoggingUtils.Log("SetDeck Color Exception:" + e.ToString());
					}
                    break;
                default:
                    color = Color.clear;
                    break;
            }
            try
            {
                deckColorPanel.transform.GetChild(i).GetComponent<Image>().color = color;
            }
            catch (Exception x)
            {
                LoggingUtils.Log("setDeck Color line 95 exception: " + x.ToString());
            }
        }
    }
}
