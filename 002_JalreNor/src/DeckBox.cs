/*
 * Keeps a map from deck name to card list text and mirrors it into one PlayerPrefs string under
 * the key "DeckBox". Initialization parses that string into the map once. SaveDeck, RenameDeck and
 * DeleteDeck change the map, and each of them ends by rewriting the whole string through
 * PlayerPrefFormat. The stored text is a flat run of Name and List tag pairs, which ParseAndLoad
 * reads back through getNextTag. getCardListColors and getCardCount work only on the card list
 * string they are given and never touch the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using mtg2;

public class DeckBox : Singleton<DeckBox>
{
    /// <summary>
    /// Keys are deck names and values are the raw card list text. Every path that writes here ends
    /// in saveToPlayerPrefs, so the stored string follows this map.
    /// </summary>
    private Dictionary<string, string> AllDecks = new Dictionary<string, string>();
    /// <summary>
    /// Makes PlayerPrefs load only on the first Initialization call; a later call does not clear
    /// and reparse the map.
    /// </summary>
    private bool hasInitalized = false;
    protected override void Initialization()
    {
        print("DeckBox initialized");
        if (!hasInitalized)
        {
            ParseAndLoad(PlayerPrefs.GetString("DeckBox"));
            hasInitalized = true;
        }
    }

    public string getDeck(string DeckName)
    {
        if (AllDecks.ContainsKey(DeckName))
        {
            return AllDecks[DeckName];
        }
        Debug.Log("Deck: " + DeckName + " - Not Found");
        // An unknown name is logged and gives an empty string rather than an exception.
        return string.Empty;
    }

    public List<String> getDeckNames()
    {
        List<string> retList = new List<string>();
        foreach (string s in AllDecks.Keys)
        {
            retList.Add(s);
        }
        return retList;
    }

    public bool HasDeck(string Name)
    {
        return AllDecks.ContainsKey(Name);
    }

    public string RenameDeck(string oldName, string newName)
    {
        // A blank or whitespace-only name becomes "Unnamed Deck" before the collision check runs.
        if (newName.Trim() == string.Empty)
            newName = "Unnamed Deck";
        int suffixNumber = 1;
        string suffix = string.Empty;
        // Suffixes start at " (2)". Renaming to "Elves" when "Elves" and "Elves (2)" both exist
        // tries "Elves", then "Elves (2)", and settles on "Elves (3)".
        while (AllDecks.ContainsKey(newName + suffix))
        {
            suffixNumber++;
            suffix = " (" + suffixNumber + ")";
        }
        newName += suffix;
        // The copy is stored under the new name, as it is and without validating it again, before
        // the old entry is removed. Renaming a deck to its own name therefore gives it a suffix.
        AllDecks.Add(newName, AllDecks[oldName]);
        // DeleteDeck also writes PlayerPrefs, and that write is what persists the new entry added
        // just above.
        DeleteDeck(oldName);
        return newName;
    }

    public void SaveDeck(string Name, string CardList)
    {
        // Only card lists that the XrayFileReader accepts are stored. A rejected list changes
        // nothing and is only logged.
        if (Singleton<XrayFileReader>.Instance.ValidateCardList(CardList))
        {
            if (Name.Trim() == string.Empty)
                Name = "Unnamed Deck";

            // Unlike RenameDeck, saving under an existing name replaces that deck instead of
            // adding a numbered suffix.
            if (AllDecks.ContainsKey(Name))
            {
                Debug.Log("overrideing Existing Deck: " + Name);
                AllDecks[Name] = CardList;
            }
            else
            {
                AllDecks.Add(Name, CardList);
            }
            saveToPlayerPrefs();
        }
        else
        {
            Debug.Log("Error: The Deck \"" + Name + "\" Could not be validated");
        }
    }

    public void DeleteDeck(string Name)
    {
        AllDecks.Remove(Name);
        saveToPlayerPrefs();
    }

    private void saveToPlayerPrefs()
    {
        PlayerPrefs.SetString("DeckBox", PlayerPrefFormat());
    }

    /// <summary>
    /// Each deck is written as "&lt;Name&gt;name&lt;/Name&gt;\n&lt;List&gt;cards\n&lt;/List&gt;".
    /// The newline after the card list sits inside the List tag, so on load it comes back as part
    /// of the content.
    /// </summary>
    private string PlayerPrefFormat()
    {
        string Format = string.Empty;
        foreach (string deckname in AllDecks.Keys)
        {
            Format += "<Name>" + deckname + "</Name>\n";
            Format += "<List>" + AllDecks[deckname] + "\n</List>";
        }
        return Format;
    }

    /// <summary>
    /// An empty string leaves the map empty. Decks are read as Name-then-List pairs. When no
    /// further Name tag is found, the loop ends and keeps the decks read so far. A tag with the
    /// wrong name logs an error and returns, also keeping them.
    /// </summary>
    private void ParseAndLoad(string PlayerPrefFormat)
    {
        AllDecks.Clear();
        int index = 0;
        while (index < PlayerPrefFormat.Length)
        {
            //get the next <name> tase
            string[] nameTag = getNextTag(PlayerPrefFormat, index);
            if (nameTag == null)
                break;
            if (nameTag[0] != "Name")
            {
                Debug.LogError("Error Could not Parse PlayerPrefFormat");
                return;
            }
            // The index moves by the tag's span, measured from the index to the end of its closing
            // tag.
            index += int.Parse(nameTag[2]);
            //get the next <list> tase
            string[] listTag = getNextTag(PlayerPrefFormat, index);
            if (listTag[0] != "List")
            {
                Debug.LogError("Error Could not Parse PlayerPrefFormat");
                return;
            }
            index += int.Parse(listTag[2]);
            AllDecks.Add(nameTag[1], listTag[1]);
        }
    }

    private string[] getNextTag(string source, int startIndex = 0)
    {
        // Returns [tag name, content, span length from startIndex as text], or null if the tags are
        // malformed.
        string[] returnVal = new string[3];
        int tagStart = 0;
        int tagEnd = 0;
        //skip to the start tag
        for (int startTag = startIndex; startTag < source.Length; startTag++)
        {
            if (source[startTag] == '<')
            {
                tagStart = startTag;
                //find the end tag
                for (int endTag = 1; (startTag + endTag) < source.Length; endTag++)
                {
                    if (source[startTag + endTag] == '/')
                    {
                        Debug.Log("Error opening tag not Found First");
                        return null;
                    }
                    if (source[startTag + endTag] == '>')
                    {
                        returnVal[0] = source.Substring(startTag + 1, endTag - 1);
                        tagEnd = startTag + endTag + 1;
                        break;
                    }
                }
                if (returnVal[0] == null)
                {
                    Debug.Log("Error opening tag not Closed");
                    return null;
                }
                break;
            }
        }
        if (returnVal[0] == null)
            return null;
        // The content runs up to the next '<', which must start the matching "</name>". Example:
        // source "<Name>Elves</Name>" read from 0 gives tag "Name" and tagEnd 6, and the '<' is
        // found at i = 5. The content is "Elves" and the span is 6+5+7-0 = 18, the full length of
        // that text.
        for (int i = 0; i < source.Length; i++)
        {
            if (source[tagEnd + i] == '<')
            {
                //End the tag and validate it is correct
                string Endtag = "</" + returnVal[0] + ">";
                string endTagFromsource = source.Substring(tagEnd + i, returnVal[0].Length + 3);
                if (Endtag != endTagFromsource)
                {
                    Debug.Log("Error Ending Tag was not the expected Format");
                    return null;
                }
                returnVal[1] = source.Substring(tagEnd, i);
                returnVal[2] = ((tagEnd) + i + endTagFromsource.Length - startIndex).ToString();
                break;
            }
        }
        if (returnVal[1] == null)
        {
            Debug.Log("Error Ending Tag was not Found");
            return null;
        }
        return returnVal;
    }

    /// <summary>
    /// returns the sorted colored mana symbols used by the cards in the list
    /// </summary>
    /// <param name="cardList"></param>
    /// <returns>string  like  "GR"</returns>
    public string getCardListColors(string cardList)
    {
        List<Char> colorList = new List<char>();
        List<mtg2.Card> cards = new List<mtg2.Card>();
        string message = string.Empty;
        // A parse failure is only logged. Colors are still gathered from whatever cards the call
        // left in the list.
        if (!Singleton<XrayFileReader>.Instance.ParseCardList(cardList, ref cards, out message, true, true))
        {
            Debug.Log("Error Parseing CardList");
        }
        foreach (mtg2.Card c in cards)
        {
            if (c.cost != null)
            {
                string cost = c.cost.ColoredManaToString();
                // Each colored mana character is added once. Sorting by character code then turns
                // "RG" into "GR".
                for (int i = 0; i < cost.Length; i++)
                {
                    char n = cost[i];
                    if (colorList.Contains(n))
                        continue;
                    colorList.Add(n);
                }
            }
        }
        return new string(colorList.OrderBy(x => x).ToArray());
    }

    public int getCardCount(string cardList)
    {
        int count = 0;
        string[] lines = cardList.Split('\n');
        foreach (string s in lines)
        {
            string[] countAndName = new string[2];
            // Tabs become spaces and carriage returns are removed, so "4\tForest\r" reads the same
            // as "4 Forest".
            string refinedLine = System.Text.RegularExpressions.Regex.Replace(s, "\t", " ");
            refinedLine = refinedLine.Replace("\r", string.Empty); ;
            if (s.Trim().Length == 0)
            {
                continue;
            }
            // Only the first space splits the line, so the first token is the copy count and "4
            // Forest" adds 4. A line whose first token is not a whole number is logged and adds
            // nothing; this includes a line that starts with a space.
            countAndName = refinedLine.Split(" ".ToCharArray(), 2);
            int copies = 0;
            if (!int.TryParse(countAndName[0], out copies))
            {
                Debug.Log("Error parsing CardCount");
            }
            else
            {
                count += copies;
            }
        }
        return count;
    }
}
