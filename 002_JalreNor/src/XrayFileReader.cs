/*
 * Turns deck and card text into lists of mtg2.Card, looking each name up in CardLibrary.
 * ParseDeckList handles plain "count name" lists, where a blank line or an "SB:" prefix switches
 * to the sideboard. It also handles XML-style lists, detected by "Cards CatID", reading each
 * line's Name, Quantity and Sideboard attributes. It returns "Deck" and "SideBoard" lists plus a
 * message naming the unresolved lines. ParseCardList and ValidateCardList handle single plain
 * lists; loadAllCardsFromCSV builds cards from a CSV grid by fixed column positions;
 * LoadFileInDeckBulider hands .txt and .dek paths to the deck builder scene through static fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using mtg2;
using UnityEngine;

public class XrayFileReader : Singleton<XrayFileReader>
{
    public bool CheckedLaunchArguments;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void LoadFileInDeckBulider(string path)
    {
        // Set before the extension test, so it is true even when the path is ignored.
        CheckedLaunchArguments = true;
        string ext = Path.GetExtension(path);
        // The comparison is case-sensitive, so ".TXT" is ignored.
        if ((ext == ".txt") || (ext == ".dek"))
        {
            //use this for Navigation between Scenes
            DeckBuilderController.ImportPath = path;
            // Static fields are set before the scene switch because they outlive the scene load
            // into DeckBuilder.
            DeckBuilderController.ImportOnStart = true;
            GCSceneManager.switchSceneStatic("DeckBuilder");
        }
    }

    public Dictionary<string, List<mtg2.Card>> LoadDeckFromFile(string Path, out string outputMessage)
    {
        // ISO-8859-1 maps every byte to one character, so reading never fails on byte sequences
        // that are invalid in other encodings.
        string str = File.ReadAllText(Path, System.Text.Encoding.GetEncoding("iso-8859-1"));
        Dictionary<string, List<mtg2.Card>> output = ParseDeckList(str, out outputMessage);
        return output;
    }
    public bool ParseCardList(string CardList, ref List<mtg2.Card> OutputList, out string outputMessage, bool exactMatchOnly = true, bool IngoreCardCount = false)
    {
        outputMessage = string.Empty;
        // Only warns; parsing still goes on line by line, and lines that don't start with a number
        // end up in the message.
        if (CardList.Contains("Cards CatID"))
        {
            Debug.Log("Error Looks lik this is a MTGO list, Try useing ParseDeckList() instead");
        }

        string[] lines = CardList.Split('\n');
        foreach (string line in lines)
        {
            int cardCount = 0;
            string[] countAndName = new string[2];
            string parsedLine = Regex.Replace(line, @"\t", " ");

            parsedLine = parsedLine.Replace("\r", string.Empty);
            if(parsedLine.Trim().Length == 0)
            {
                continue;
            }
            // Splitting on the first space only keeps card names with spaces whole: "4 Some Name"
            // gives "4" and "Some Name", while a leading space leaves an empty count that fails to
            // parse.
            countAndName = parsedLine.Split(" ".ToCharArray(), 2);
            bool lineResolved = true;
            mtg2.Card newCard = null;
            if (countAndName.Length != 2 || !int.TryParse(countAndName[0], out cardCount))
            {
                lineResolved = false;
            }
            else
            {
                newCard = CardLibrary.Instance.getCardbyName(countAndName[1], exactMatchOnly);
                if (newCard == null)
                {
                    lineResolved = false;
                }
            }
            if (!lineResolved)
            {
                Debug.Log("CARD NOT FOUND: ");
                // The header is added once, before the first unresolved line, so a message that is
                // still empty at the end means every line resolved.
                if (outputMessage == string.Empty)
                {
                    outputMessage += ("These cards could not be imported" + Environment.NewLine);
                }
                outputMessage += line + Environment.NewLine;
            }
            else
            {
                // With IngoreCardCount, each resolved line adds the card once whatever its count;
                // otherwise "3 Name" adds the same card object three times.
                if (IngoreCardCount)
                {
                    OutputList.Add(newCard);
                }
                else
                {
                    // A count of 0 or below adds nothing, yet the line still counts as resolved.
                    for (int i = 0; i < cardCount; i++)
                    {
                        OutputList.Add(newCard);
                    }
                }
            }
        }
        // Returns true only when no line failed; resolved cards are appended to OutputList either
        // way, so a false result can still leave cards in it.
        if (outputMessage.Length == 0)
        {
            outputMessage += "All Cards Imported";
            return true;
        }
        return false;
    }

    public bool ValidateCardList(string cardList)
    {
        String[] lines = cardList.Split('\n');
        MonoBehaviour.print(cardList);
        foreach (string line in lines)
        {
            if (line.Trim().Length < 1 || line.Trim()[0] == '\n' || line.Trim()[0] == '\r')
            {
                continue;
            }
            string count = string.Empty;
            string cardName = string.Empty;

            // The count is everything before the first space; a line with no space leaves count
            // empty and fails validation.
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == ' ')
                {
                    count = line.Substring(0, i);
                    cardName = line.Substring(i + 1);
                    break;
                }
            }
            int tempint;
            if (count == string.Empty || !int.TryParse(count, out tempint))
            {
                // Returns false at the first bad line, whereas the parsers keep going and collect
                // every failure.
                return false;
            }
            // Only exact name matches pass here, while ParseDeckList looks names up with exact
            // matching off.
            if (CardLibrary.Instance.getCardbyName(cardName, true) == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lines before the first blank line go to [0], and every line after it goes to [1], each
    /// ending in '\n' again. An entry with no lines stays null.
    /// </summary>
    public string[] SplitMainAndSidBoard(string cardList)
    {
        string[] splitCardList = new string[2];
        bool SideBoardSection = false;
        string[] lines = cardList.Split('\n');
        foreach (string line in lines)
        {
            if (line.Trim().Length == 0)
            {
                // Later blank lines also reach this branch and are dropped, so neither part keeps
                // blank lines, including the empty element left by a trailing '\n'.
                SideBoardSection = true;
            }
            else if (!SideBoardSection)
            {
                splitCardList[0] += line + "\n";
            }
            else
            {
                splitCardList[1] += line + "\n";
            }
        }
        return splitCardList;
    }

    public Dictionary<string, List<mtg2.Card>> ParseDeckList(string DeckString, out string outputMessage)
    {
        outputMessage = string.Empty;
        Dictionary<string, List<mtg2.Card>> newDecklist = new Dictionary<string, List<mtg2.Card>>();
        newDecklist.Add("Deck", new List<mtg2.Card>());
        newDecklist.Add("SideBoard", new List<mtg2.Card>());
        bool PossibleMTGO_Checker = false;
        // One "Cards CatID" anywhere in the text switches the whole text to the XML-style path.
        if (DeckString.Contains("Cards CatID"))
        {
            PossibleMTGO_Checker = true;
        }
        string[] lines = DeckString.Split('\n');
        bool SideBoard = false;
        foreach (string line in lines)
        {
            // In that mode only lines containing CatID are read; every other line is skipped.
            if (PossibleMTGO_Checker && (!line.Contains("CatID")))
            {
                continue;
            }
            mtg2.Card newCard = null;
            int cardCount = 0;
            string[] countAndName = new string[2];

            if (PossibleMTGO_Checker)
            {
                string cardName = Deck.getBetween(line, "Name=\"", "\"");
                string cardnum = Deck.getBetween(line, "Quantity=\"", "\"");
                // A line whose text lacks sideboard="false (compared case-insensitively),
                // including one with no Sideboard attribute at all, goes to the sideboard; in this
                // mode SideBoard is decided afresh for each line.
                if (!line.ToLower().Contains("sideboard=\"false"))
                {
                    SideBoard = true;
                }
                else
                {
                    SideBoard = false;
                }

                countAndName[0] = cardnum;
                countAndName[1] = cardName;
            }
            else
            {
                string parsedLine = Regex.Replace(line, @"\t", " ");
                parsedLine = parsedLine.Replace("\r", string.Empty);
                if (parsedLine.Trim().Length == 0)
                {
                    // In plain lists, neither this flag nor the SB: one below is ever cleared, so
                    // after the first blank or SB: line every later card goes to the sideboard.
                    SideBoard = true;
                    continue;
                }
                if (parsedLine.Trim().ToUpper().StartsWith("SB:"))
                {
                    SideBoard = true;
                    // Removes the prefix before splitting, so "SB: 2 Name" gives "2" and "Name".
                    string tmp = parsedLine.Replace("SB:", string.Empty).Trim();
                    countAndName = tmp.Split(" ".ToCharArray(), 2);
                }
                else
                {
                    countAndName = parsedLine.Split(" ".ToCharArray(), 2);
                }

            }
            bool lineResolved = true;
            if (countAndName.Length != 2 || !int.TryParse(countAndName[0], out cardCount))
            {
                lineResolved = false;
            }
            else
            {
                newCard = CardLibrary.Instance.getCardbyName(countAndName[1], false);
                if (newCard == null)
                {
                    lineResolved = false;
                }
            }
            if (!lineResolved)
            {
                Debug.Log("CARD NOT FOUND: ");
                if (outputMessage == string.Empty)
                {
                    outputMessage += ("These cards could not be imported" + Environment.NewLine);
                }
                outputMessage += line + Environment.NewLine;
            }
            else
            {
                // Every copy goes to the list chosen by SideBoard for this line.
                for (int i = 0; i < cardCount; i++)
                {
                    if (SideBoard)
                    {
                        newDecklist["SideBoard"].Add(newCard);
                    }
                    else
                    {
                        newDecklist["Deck"].Add(newCard);
                    }
                }
            }
        }
        if (outputMessage.Length == 0)
        {
            outputMessage += "All Cards Imported";
        }
        // Both keys are always present, even when empty, so callers can index ["Deck"] directly.
        return newDecklist;
    }
    static public List<mtg2.Card> loadAllCardsFromCSV(string cardCSVText)
    {
        List<mtg2.Card> cards = new List<mtg2.Card>();
        string[,] grid = CSVReader.SplitCsvGrid(cardCSVText);
        // Card names sit in CSV column 2; the grid is indexed [column, row].
        int nameColumn = 2;
        // Starts at row 1, skipping the first row.
        for (int y = 1; y < grid.GetLength(1); y++)
        {
            string cardName = grid[nameColumn, y];
            if (cardName != null)
            {
                // Quotes and '\r' are stripped in the grid itself, so loadCardFromCSVRow sees the
                // cleaned name.
                grid[nameColumn, y] = grid[nameColumn, y].Replace("\r", string.Empty);
                grid[nameColumn, y] = grid[nameColumn, y].Replace("\"", string.Empty);
                cardName = grid[nameColumn, y];
                if (!cardName.Equals(string.Empty))
                {
                    mtg2.Card mtg2card = loadMtg2CardFromCSVRow(grid, y);
                    if (mtg2card != null)
                    {
                        cards.Add(mtg2card);
                    }
                }
            }
        }
        return cards;
    }
    static private Card loadCardFromCSVRow(string[,] table, int row)
    {
        try
        {
            string tmpRank;
            // A missing or blank rank cell falls back to RankManager.DefaultRank, passed as text
            // like every other field.
            if (table[13, row] == null || table[13, row].Trim() == string.Empty)
            {
                tmpRank = RankManager.DefaultRank.ToString();
            }
            else
            {
                tmpRank = table[13, row];
            }
            string id = table[0, row];
            string multiverseId = table[1, row];
            string cardName = table[2, row];
            string description = table[15, row];
            string triggerPattern = table[20, row];
            string power = table[6, row];
            Card UICard = new Card(id, multiverseId, cardName, description, table[4, row], table[3, row], table[9, row], table[8, row], table[10, row], table[11, row], table[12, row], tmpRank, table[14, row], table[16, row], table[17, row], table[18, row], table[19, row], power, table[7, row], table[21, row], triggerPattern, table[5, row]);

            return UICard;
        }
        catch (Exception)
        {
            // Any exception while building a row is logged with the row's name, and the row yields
            // null, which loadAllCardsFromCSV drops.
            Debug.Log("Card blew up: " + table[2, row]);
        }
        return null;
    }
    static private mtg2.Card loadMtg2CardFromCSVRow(string[,] table, int row)
    {
        Card UICard = loadCardFromCSVRow(table, row);
        if (UICard == null)
        {
            return null;
        }
        mtg2.Card mtgCard = UICard.translateUICard_To_mtgCard();
        return mtgCard;
    }
}
