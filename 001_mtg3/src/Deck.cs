/*
 * Holds a deck as per-type dictionaries that map a card name to a DeckCard (copy count plus
 * must-have floor), plus a sideboard, a running copy total and per-color mana symbol counts, and
 * converts it to and from the mtg2.Deck form. Cards enter through addCardToDeck, either one at a
 * time or from the clipboard, file and CSV importers. Each importer parses a line, looks the name
 * up in a catalogue keyed by id, adds one copy per count and finally rebuilds the mtg2 cache.
 * Adding and removing copies keeps totalCardCount and deckColors in step with the lists, so code
 * that edits the dictionaries directly bypasses those totals. Static helpers draw random cards
 * weighted by copies or by distinct names, build an order-independent signature of the main deck,
 * and shrink the deck down to its must-have cards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// The C# client side current deck represenation.
/// </summary>
public class Deck
{
    /// <summary>
    /// One generator shared by every random draw method, instance and static alike.
    /// </summary>
    public static System.Random rnd = new System.Random();
    public static double cache_hits = 0;
    public static double cache_misses = 0;
    public static double twan = 0;

    public string deckId;

    /// <summary>
    /// This name only shows up when looking at game logs
    /// </summary>
    public string deckName;

    /// <summary>
    /// Number of colored mana symbols per color letter over all main-deck copies; each copy adds
    /// one per character of its manaColored string, and sideboard copies add nothing. A copy
    /// costing "RRG" adds 2 to R and 1 to G.
    /// </summary>
    public Dictionary<string, int> deckColors;
    public DateTime modifiedDate;

    /// <summary>
    /// Counts copies in every list including the sideboard; totalMainDeckCardCount subtracts the
    /// sideboard share.
    /// </summary>
    public int totalCardCount;

    /// <summary>
    /// Running count, sum and sum of squares of scores, read by mean_score and variance_of_score.
    /// </summary>
    public int N = 0;
    public double sum_X = 0;
    public double sum_X2 = 0;

    /// <summary>
    /// Each list maps a card name to one DeckCard holding that card's copy count, so a name appears
    /// at most once per list.
    /// </summary>
    public Dictionary<string, DeckCard> landCardList;
    public Dictionary<string, DeckCard> creatureCardList;
    public Dictionary<string, DeckCard> artifactCardList;
    public Dictionary<string, DeckCard> enchantmentCardList;
    public Dictionary<string, DeckCard> instantCardList;
    public Dictionary<string, DeckCard> planeswalkerCardList;
    public Dictionary<string, DeckCard> sorceryCardList;
    public Dictionary<string, DeckCard> sideboard;

    /// <summary>
    /// mtg2Deck holds the result of the last successful translateUIDeck_To_mtgDeck call; later add
    /// or remove calls do not refresh it, so it reflects the lists as they were at that call.
    /// </summary>
    public bool mtg2DeckIsCached = false;
    public mtg2.Deck mtg2Deck;

    // Default Constructor
    [JsonConstructor]
    public Deck(string deckId)
    {
        // Newtonsoft.Json builds deserialized decks through this constructor, passing the stored
        // deckId, and then assigns any other fields found in the JSON over these defaults. The
        // name starts equal to the id.
        this.deckId = deckId;
        this.deckName = deckId;
        // All six color keys start at zero, so updateDeckColors and hasColor can index any of
        // these letters without a missing-key exception.
        this.deckColors = new Dictionary<string, int>() { { Constants.Card.Color.G.ToString(), 0 }, { Constants.Card.Color.R.ToString(), 0 }, { Constants.Card.Color.W.ToString(), 0 }, { Constants.Card.Color.B.ToString(), 0 }, { Constants.Card.Color.U.ToString(), 0 }, { Constants.Card.Color.C.ToString(), 0 } };
        this.modifiedDate = DateTime.Now;

        this.landCardList = new Dictionary<string, DeckCard>();
        this.creatureCardList = new Dictionary<string, DeckCard>();
        this.artifactCardList = new Dictionary<string, DeckCard>();
        this.enchantmentCardList = new Dictionary<string, DeckCard>();
        this.instantCardList = new Dictionary<string, DeckCard>();
        this.planeswalkerCardList = new Dictionary<string, DeckCard>();
        this.sorceryCardList = new Dictionary<string, DeckCard>();

        this.sideboard = new Dictionary<string, DeckCard>();
    }

    // Copy Constructor
    public Deck(Deck deck)
    {
        // Copies identity and totals; modifiedDate is set to now rather than copied, and the score
        // accumulators N, sum_X and sum_X2 start at zero.
        deckId = deck.deckId;
        deckName = deck.deckName;
        deckColors = new Dictionary<string, int>(deck.deckColors);
        modifiedDate = DateTime.Now;
        totalCardCount = deck.totalCardCount;

        // Each list gets fresh DeckCard wrappers, so changing counts or must-have values on the
        // copy leaves the source deck's entries untouched.
        landCardList = cardListCopy(deck.landCardList);
        creatureCardList = cardListCopy(deck.creatureCardList);
        artifactCardList = cardListCopy(deck.artifactCardList);
        enchantmentCardList = cardListCopy(deck.enchantmentCardList);
        instantCardList = cardListCopy(deck.instantCardList);
        planeswalkerCardList = cardListCopy(deck.planeswalkerCardList);
        sorceryCardList = cardListCopy(deck.sorceryCardList);

        sideboard = cardListCopy(deck.sideboard);

        // Builds a new mtg2 cache from the copied lists instead of sharing the source's mtg2Deck.
        translateUIDeck_To_mtgDeck();
    }

    /// <summary>
    /// Builds a new dictionary with the same keys, each value a new DeckCard made from the same
    /// Card with its cardCount and mustHave carried over; an empty source gives an empty copy.
    /// </summary>
    public static Dictionary<string, DeckCard> cardListCopy(Dictionary<string, DeckCard> origin_list)
    {
        Dictionary<string, DeckCard> copied_list = new Dictionary<string, DeckCard>();
        foreach (var entry in origin_list)
        {
            var deckCardCopy = new DeckCard(entry.Value.card);
            deckCardCopy.cardCount = entry.Value.cardCount;
            deckCardCopy.mustHave = entry.Value.mustHave;
            copied_list[entry.Key] = deckCardCopy;
        }
        return copied_list;
    }

    /// <summary>
    /// Adds a card to the correct list in the deck, if not sideboard is true.
    /// </summary>
    /// <param name="card">Card to be added</param>
    /// <param name="addToSideboard">Boolean indicating if a card should be added to sideboard. False = add to the rest of the deck</param>
    /// <returns></returns>
    public int addCardToDeck(Card card, bool addToSideboard = false)
    {
        // Returns the number of distinct names in the list that received the copy, not a copy
        // count.
        int ret = 0;

        // Find card type and add to correct card list
        if (addToSideboard)
        {
            ret = addCardToList(card, sideboard);
        }
        else
        {
            // The type string is parsed case-insensitively against Constants.Card.Type, so
            // "Creature" and "creature" both reach creatureCardList; a string that names no enum
            // member makes Enum.Parse throw. Only main-deck additions update colors, and
            // removeCardFromList mirrors this, so colors only ever reflect the main deck.
            var cardType = (Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), card.type, true);
            switch (cardType)
            {
                case Constants.Card.Type.land:
                    ret = addCardToList(card, landCardList);
                    break;
                case Constants.Card.Type.creature:
                    ret = addCardToList(card, creatureCardList);
                    break;
                case Constants.Card.Type.artifact:
                    ret = addCardToList(card, artifactCardList);
                    break;
                case Constants.Card.Type.enchantment:
                    ret = addCardToList(card, enchantmentCardList);
                    break;
                case Constants.Card.Type.instant:
                    ret = addCardToList(card, instantCardList);
                    break;
                case Constants.Card.Type.planeswalker:
                    ret = addCardToList(card, planeswalkerCardList);
                    break;
                case Constants.Card.Type.sorcery:
                    ret = addCardToList(card, sorceryCardList);
                    break;
            }

            // Update deck colors
            updateDeckColors(card.manaColored, 1);
        }

        return ret;
    }

    /// <summary>
    /// Removes a card from the correct list in the deck, if not sideboard is true.
    /// </summary>
    /// <param name="card">Card to be removed</param>
    /// <param name="removeFromSideboard">Boolean indicating if a card should be removed from sideboard. False = remove from the rest of the deck</param>
    /// <returns></returns>
    public int removeCardFromDeck(Card card, bool removeFromSideboard = false)
    {
        // Mirrors addCardToDeck, but the color decrement happens inside removeCardFromList and
        // only when a copy was actually there. Removing a name that is absent from its list
        // changes nothing and just returns that list's size.
        int ret = 0;

        // Find card type and remove from correct card list
        if (removeFromSideboard)
        {
            ret = removeCardFromList(card, sideboard);
        }
        else
        {
            var cardType = (Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), card.type, true);
            switch (cardType)
            {
                case Constants.Card.Type.land:
                    ret = removeCardFromList(card, landCardList);
                    break;
                case Constants.Card.Type.creature:
                    ret = removeCardFromList(card, creatureCardList);
                    break;
                case Constants.Card.Type.artifact:
                    ret = removeCardFromList(card, artifactCardList);
                    break;
                case Constants.Card.Type.enchantment:
                    ret = removeCardFromList(card, enchantmentCardList);
                    break;
                case Constants.Card.Type.instant:
                    ret = removeCardFromList(card, instantCardList);
                    break;
                case Constants.Card.Type.planeswalker:
                    ret = removeCardFromList(card, planeswalkerCardList);
                    break;
                case Constants.Card.Type.sorcery:
                    ret = removeCardFromList(card, sorceryCardList);
                    break;
            }
        }

        return ret;
    }

    /// <summary>
    /// The add runs whether or not the remove found a copy, so callers pass a card that is already
    /// in the main deck. Colors drop by the card's symbols because the removal is from a main list
    /// and the sideboard add leaves colors alone.
    /// </summary>
    public void moveCardFromDeckToSideboard(Card card)
    {
        removeCardFromDeck(card, false);
        addCardToDeck(card, true);
    }

    /// <summary>
    /// Reverse of the move above: the sideboard removal leaves colors alone and the main-deck add
    /// puts the card's symbols back. The add happens even if the sideboard held no copy.
    /// </summary>
    public void moveCardFromSideboardToDeck(Card card)
    {
        removeCardFromDeck(card, true);
        addCardToDeck(card, false);
    }

    /// <summary>
    /// Keyed by card.name, so two Card objects with the same name share one entry and the first
    /// Card stays stored. totalCardCount grows by one either way, and the return value is the
    /// list's distinct-name count.
    /// </summary>
    private int addCardToList(Card card, Dictionary<string, DeckCard> cardList)
    {
        if (cardList.ContainsKey(card.name))
        {
            // Card is already in the deck
            cardList[card.name].cardCount += 1;
        }
        else
        {
            cardList.Add(card.name, new DeckCard(card));
        }

        totalCardCount += 1;

        return cardList.Count;
    }

    private int removeCardFromList(Card card, Dictionary<string, DeckCard> cardList)
    {
        if (cardList.ContainsKey(card.name))
        {
            // Card is already in the deck
            cardList[card.name].cardCount -= 1;
            totalCardCount -= 1;

            // If we are out of this card remove it
            if (cardList[card.name].cardCount <= 0)
            {
                // Dropping the entry at zero means lists only ever hold names with copies left.
                cardList.Remove(card.name);
            }

            // This is a reference comparison: only the sideboard dictionary object itself skips
            // the color update.
            if (cardList != sideboard)
            {
                updateDeckColors(card.manaColored, -1);
            }
        }

        return cardList.Count;
    }

    /// <summary>
    /// Saves current deck to game state (deck list) in game state manager.
    /// </summary>
    public void saveDeckToGameState()
    {
        // Remove unneeded information from deck copy
        if (mtg2Deck != null)
        {
            // Clears owner and controller on the cached mtg2 cards themselves, main and sideboard,
            // so any other holder of the same mtg2Deck object sees them cleared too.
            foreach (mtg2.Card c in mtg2Deck.cards)
            {
                c.owner = null;
                c.controller = null;
            }
            foreach (mtg2.Card c in mtg2Deck.sideboard)
            {
                c.owner = null;
                c.controller = null;
            }
        }

        // Update modified date and save the deck to the game state
        modifiedDate = DateTime.Now;
        // Stores this very object under deckId, replacing any deck with the same id, and then
        // persists the whole game state. Later edits to this instance therefore show in the deck
        // list before the next save.
        GameStateManagerFactory.instance.getGameData().deckList[deckId] = this;
        GameStateManagerFactory.instance.saveGameState();
    }

    /// <summary>
    /// Deletes current deck from the game state. (deck list) in game state manager.
    /// </summary>
    public void deleteDeckFromGameState()
    {
        // Dictionary.Remove on an id that is not present does nothing, but the game state is saved
        // either way.
        GameStateManagerFactory.instance.getGameData().deckList.Remove(deckId);
        GameStateManagerFactory.instance.saveGameState();
    }

    /// <summary>
    /// Counts distinct names across all eight lists including the sideboard, not copies.
    /// </summary>
    public int totalElementCount()
    {
        return landCardList.Count + creatureCardList.Count + artifactCardList.Count + enchantmentCardList.Count + instantCardList.Count + planeswalkerCardList.Count + sorceryCardList.Count + sideboard.Count;
    }

    /// <summary>
    /// Keys are the type enum's names, with a sideboard member of Constants.Card.Type naming the
    /// sideboard. The values are the live lists, not copies.
    /// </summary>
    public Dictionary<string, Dictionary<string, DeckCard>> getAllCardLists()
    {
        return new Dictionary<string, Dictionary<string, DeckCard>> { { Constants.Card.Type.land.ToString(), landCardList }, { Constants.Card.Type.creature.ToString(), creatureCardList }, { Constants.Card.Type.artifact.ToString(), artifactCardList }, { Constants.Card.Type.enchantment.ToString(), enchantmentCardList }, { Constants.Card.Type.instant.ToString(), instantCardList }, { Constants.Card.Type.planeswalker.ToString(), planeswalkerCardList }, { Constants.Card.Type.sorcery.ToString(), sorceryCardList }, { Constants.Card.Type.sideboard.ToString(), sideboard } };
    }

    /// <summary>
    /// Used when updating deck colors, adds or removes certain amounts to/from specified colors
    /// </summary>
    /// <param name="color">String of colors affected</param>
    /// <param name="amount">Amount to add to deck colors</param>
    private void updateDeckColors(string color, int amount)
    {
        // Update deck colors
        foreach (char c in color)
        {
            // Each character is one colored mana symbol used directly as a key, so a character
            // other than the six color letters throws KeyNotFoundException. Amount is +1 on add
            // and -1 on removal.
            deckColors[c.ToString()] += amount;
        }
    }

    /// <summary>
    /// Used by deck filters. Checks if the deck has the color specified in colorFilter
    /// </summary>
    /// <param name="colorFilter">String containing a combination of colors</param>
    /// <returns></returns>
    public bool hasColor(string colorFilter)
    {
        // Every letter in the filter must have a nonzero count: with G=3 and U=0, "G" gives true
        // and "GU" gives false. An empty filter returns true.
        foreach (char color in colorFilter)
        {
            if (this.deckColors[color.ToString()].Equals(0))
            {
                return false;
            }
        }

        return true;
    }

    public int getSideboardTotalCount()
    {
        // Sums copies, not names: Negate ×2 and Duress ×3 give 5.
        int sideboardTotal = 0;

        foreach (DeckCard card in sideboard.Values)
        {
            sideboardTotal += card.cardCount;
        }

        return sideboardTotal;
    }

    // Returns a string combination of all colors present in the deck
    public string getDeckColors()
    {
        // Concatenates the keys whose count is above zero; G=5, R=0, U=2 yields a string holding G
        // and U only.
        string deckColorString = "";
        foreach (string color in deckColors.Keys)
        {
            if (deckColors[color] > 0)
            {
                deckColorString += color;
            }
        }
        return deckColorString;
    }

    /// <summary>
    /// Normalises the requested name, then scans linearly and returns the first catalogue card
    /// whose name matches exactly or, with IngnoreCase, after lowercasing both sides. Catalogue
    /// names are not normalised, so a stored name that still has a comma or apostrophe cannot
    /// match. Logs and returns null when nothing matches.
    /// </summary>
    public static Card FindCardByName(string cardName, Dictionary<int, Card> cardList, bool IngnoreCase = false)
    {
        // Replaces comma and qoute
        cardName = cardName.Replace(",", string.Empty);
        cardName = cardName.Replace("'", string.Empty);
        cardName = cardName.Replace("’", string.Empty);
        // Round-tripping through ASCII turns each non-ASCII character into "?", which the next
        // line strips, so "Jötun" becomes "Jtun"; a literal "?" in the name is stripped as well.
        cardName = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(cardName));
        cardName = cardName.Replace("?", string.Empty);
        Card card = null;
        if (IngnoreCase)
        {
            foreach (Card c in cardList.Values)
            {
                if (c.name.ToLower() == cardName.ToLower())
                {
                    card = c;
                    break;
                }
            }
        }
        else
        {
            foreach (Card c in cardList.Values)
            {
                if (c.name == cardName)
                {
                    card = c;
                    break;
                }
            }
        }
        if (card == null)
        {
            System.Console.WriteLine("NULL CARD! " + cardName + " not found");
        }

        return card;
    }

    /// <summary>
    /// Reads the file from a path relative to the working directory, parses it as clipboard text
    /// and renames the deck to the file name; the import report is discarded.
    /// </summary>
    public static Deck loadDeck_MTGGOLDFISH_File(string deckFileName, Dictionary<int, Card> cardList, bool addAllToSideboard)
    {
        string noMessage;
        Deck tempDeck = loadDeck_MTGGOLDFISH_clipboard(System.IO.File.ReadAllText("../../../Resources/Cards/" + deckFileName), cardList, addAllToSideboard, out noMessage);
        tempDeck.deckName = deckFileName;

        return tempDeck;
    }

    /// <summary>
    /// Returns the text after the first strStart, up to the next strEnd after it: on a line
    /// containing Name="Opt", the markers Name=" and " give Opt. Returns an empty string when
    /// either marker is absent.
    /// </summary>
    public static string getBetween(string strSource, string strStart, string strEnd)
    {
        if (strSource.Contains(strStart) && strSource.Contains(strEnd))
        {
            int Start, End;
            Start = strSource.IndexOf(strStart, 0) + strStart.Length;
            End = strSource.IndexOf(strEnd, Start);
            return strSource.Substring(Start, End - Start);
        }

        return "";
    }

    public static Deck loadDeck_MTGGOLDFISH_clipboard(string clipboard, Dictionary<int, Card> cardList, bool addAllToSideboard, out string outputMessage)
    {
        // Input counts as XML when it contains "Cards CatID"; in that case only lines containing
        // CatID are read, and each carries Name, Quantity and a sideboard attribute.
        bool isXML = false;
        if (clipboard.Contains("Cards CatID"))
        {
            isXML = true;
        }

        // The deck id, and therefore its name, is the current local time as a string.
        Deck tempDeck = new Deck(System.DateTime.Now.ToString());
        outputMessage = "";
        string[] inputLines = clipboard.Split('\n');
        // In text mode the flag is sticky: once a blank line or an SB: prefix sets it, every later
        // line goes to the sideboard.
        bool setSideboardFlag = addAllToSideboard;
        foreach (string tempLine in inputLines)
        {
            if (isXML && !tempLine.Contains("CatID"))
            {
                continue;
            }
            Card tempCard = null;
            int cardCount = 0;
            string[] cardAndCount = new string[2];
            bool error = false;

            if (isXML)
            {
                // Run this if input is XML
                string cardName = getBetween(tempLine, "Name=\"", "\"");
                string quantity = getBetween(tempLine, "Quantity=\"", "\"");

                // In XML mode each line decides its own placement: only an explicit
                // sideboard="false" puts it in the main deck, unless addAllToSideboard forces
                // everything to the sideboard.
                if (addAllToSideboard)
                {
                    setSideboardFlag = true;
                }
                else if (tempLine.ToLower().Contains("sideboard=\"false"))
                {
                    setSideboardFlag = false;
                }
                else
                {
                    setSideboardFlag = true;
                }

                cardAndCount[0] = quantity;
                cardAndCount[1] = cardName;
            }
            else
            {
                // Strip out tabs and remove \r
                string cleanedLine = Regex.Replace(tempLine, "\t", " ");

                // Removing \r makes Windows line endings behave like \n, so a CRLF blank line
                // still counts as empty below.
                cleanedLine = cleanedLine.Replace("\r", string.Empty);

                // The first blank line separates the main deck from the sideboard; a blank line
                // after the last card only flips the flag with nothing left to place.
                if (cleanedLine.Trim().Length == 0)
                {
                    setSideboardFlag = true;
                    continue;
                }

                // "SB: 2 Negate" becomes " 2 Negate" here, is trimmed below, and its copies go to
                // the sideboard.
                if (cleanedLine.Trim().ToUpper().StartsWith("SB:"))
                {
                    cleanedLine = cleanedLine.Trim().Substring(3);
                    setSideboardFlag = true;
                }
                // Splits at the first space only, so "4 Lightning Bolt" gives count "4" and name
                // "Lightning Bolt"; tabs were already turned into spaces.
                cardAndCount = cleanedLine.Trim().Split(" ".ToCharArray(), 2);
            }

            // A line fails when it has no space, a non-numeric count (including an empty Quantity
            // from getBetween), or a name not in the catalogue. The raw line is added to the
            // report under a heading written once, and processing continues with the next line.
            if (cardAndCount.Length != 2 || !Int32.TryParse(cardAndCount[0], out cardCount))
            {
                error = true;
            }
            else
            {
                tempCard = FindCardByName(cardAndCount[1], cardList, true);
                if (tempCard == null)
                {
                    error = true;
                }
            }

            if (error)
            {
                System.Console.Write("CARD NOT FOUND: ");
                if (outputMessage == "")
                {
                    outputMessage += "These cards could not be imported" + Environment.NewLine;
                }
                outputMessage += tempLine + Environment.NewLine;
                continue;
            }


            // One addCardToDeck call per copy, so totals and colors grow copy by copy; a count of
            // zero or below adds nothing.
            for (int ii = 0; ii < cardCount; ii++)
            {
                tempDeck.addCardToDeck(tempCard, setSideboardFlag);
            }

        }

        // Builds the mtg2 cache once after all lines, so it matches the imported lists.
        tempDeck.translateUIDeck_To_mtgDeck();

        if (outputMessage.Length == 0)
        {
            outputMessage += "All Cards Imported";
        }

        return (tempDeck);
    }

    /// <summary>
    /// Loads a deck from a CSV file
    /// </summary>
    /// <param name="deckFileName">Path to the CSV file the deck will be loaded from</param>
    /// <param name="cardList"> List of all cards in the game</param>
    /// <returns>the deck created from the CSV file</returns>
    public static Deck loadDeckFromCSV(string deckFileName, Dictionary<int, Card> cardList)
    {
        // As with the clipboard import, the id is the current local time as a string.
        Deck tempDeck = new Deck(System.DateTime.Now.ToString());

        {

            // The grid is indexed [column, row]. Row 0 is skipped as a header; column 0 holds the
            // name, column 1 the count and column 2 the position.
            string[,] csvGrid = CSVReader.SplitCsvGrid(System.IO.File.ReadAllText("../../../Resources/Cards/" + deckFileName));
            //for cards 
            for (int i = 1; i < csvGrid.GetLength(1); i++)
            {
            
                string cardName = csvGrid[0, i];
                    if (csvGrid[0, i] != null && !csvGrid[0, i].Equals(""))
                {
                    // This lookup is case-sensitive, unlike the clipboard import. A name not in
                    // the catalogue skips its row.
                    Card tempCard = FindCardByName(cardName, cardList, false);
                    if (tempCard == null)
                        continue;
                    int cardCount = 0;
                    // An unparsable count leaves cardCount at 0, so the row adds nothing.
                    Int32.TryParse(csvGrid[1, i], out cardCount);

                    // card is in sideboard?
                    string cardPosition = null;
                    cardPosition = csvGrid[2, i];
                    // Only the text SB, in any case, sends copies to the sideboard; an empty or
                    // missing third column means main deck.
                    if (cardPosition != null && cardPosition.ToUpper().Equals("SB"))
                    {
                        for (int j = 0; j < cardCount; j++)
                            tempDeck.addCardToDeck(tempCard, true);
                    }
                    else
                    {
                        for (int j = 0; j < cardCount; j++)
                            tempDeck.addCardToDeck(tempCard, false);
                    }
                }

            }
            //set cached mtg2 card list 
            tempDeck.translateUIDeck_To_mtgDeck();

            return tempDeck;
        }
    }
    /// <summary>
    /// Loads through the CSV reader only; print writes totalCardCount, which includes sideboard
    /// copies.
    /// </summary>
    public static Deck loadDeckFromFile(string deckFilePath, Dictionary<int, Card> cardList, bool print=false)
    {
        Deck ret = loadDeckFromCSV(deckFilePath, cardList);
        
        if (print)
        {
            System.Console.WriteLine("Total Card Count: " + ret.totalCardCount);
        }
        return ret;
    }

    /// <summary>
    /// Sums cardCount over the entries: Forest ×20 and Shock ×4 give 24.
    /// </summary>
    public static int listCardCount(Dictionary<string, DeckCard> cardList)
    {
        int card_count = 0;
        foreach (KeyValuePair<string, DeckCard> entry in cardList)
        {
            card_count += entry.Value.cardCount;
        }
        return card_count;
    }

    /// <summary>
    /// gets the number of cards in the main deck
    /// </summary>
    /// <returns></returns>
    public int totalMainDeckCardCount()
    {

        // Main copies are all copies minus sideboard copies: 75 in total with 15 in the sideboard
        // gives 60.
        return this.totalCardCount - listCardCount(this.sideboard);
    }


    /// <summary>
    /// Counts distinct main-deck names, not copies; the sideboard is excluded.
    /// </summary>
    public int totalMainDeckCardCountByName()
    {
        return this.landCardList.Count + this.creatureCardList.Count + this.artifactCardList.Count + this.enchantmentCardList.Count + this.instantCardList.Count + this.planeswalkerCardList.Count + this.sorceryCardList.Count;
    }

    /// <summary>
    /// returns a UI card, does not shuffle, uses the count of ach card object in the list of cards as probibility
    /// </summary>
    /// <returns></returns>
    public Card getRandomMainDeckCard()
    {
        // rnd.Next(0, int.MaxValue) never returns int.MaxValue, so rand lies in [0, 1). Each type
        // wins with its share of main-deck copies: with 24 lands and 20 creatures out of 60, rand
        // 0.35 picks lands (0.4) and rand 0.5 picks creatures (0.733). randomCardFromList then
        // weights by copies again, so every main-deck copy is equally likely. Sorcery needs no
        // test because it takes whatever probability remains.
        double rand = rnd.Next(0, int.MaxValue) / ((double)int.MaxValue);
        double cum_probability = 0;
        double numberOfCards = totalMainDeckCardCount();
        double currProbability = 0;
        //land
        currProbability = listCardCount(this.landCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.landCardList);

        }
        //creature
        currProbability = listCardCount(this.creatureCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.creatureCardList);

        }

        //artifact
        currProbability = listCardCount(this.artifactCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.artifactCardList);

        }

        //enchantment
        currProbability = listCardCount(this.enchantmentCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.enchantmentCardList);

        }

        //instant
        currProbability = listCardCount(this.instantCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.instantCardList);

        }

        //planeswalker
        currProbability = listCardCount(this.planeswalkerCardList) / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromList(this.planeswalkerCardList);

        }
        //sorcery
        return randomCardFromList(this.sorceryCardList);
    }

    /// <summary>
    /// returns a UI card, does not shuffle, uses the count of each category as probability 
    /// </summary>
    /// <returns></returns>
    public Card getRandomMainDeckCardByName()
    {
        // Same walk, but each type is weighted by its distinct-name count and
        // randomCardFromListByName picks uniformly among names, so every distinct main-deck name
        // is equally likely regardless of copies. With 5 land names out of 20, lands win with
        // 0.25.
        double rand = rnd.Next(0, int.MaxValue) / ((double)int.MaxValue);
        double cum_probability = 0;
        double numberOfCards = totalMainDeckCardCountByName();
        double currProbability = 0;

        //land
        currProbability = this.landCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.landCardList);

        }
        //creature
        currProbability = this.creatureCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.creatureCardList);

        }
        //artifact
        currProbability = this.artifactCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.artifactCardList);
        }
        //enchantment
        currProbability = this.enchantmentCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.enchantmentCardList);

        }
        //instant
        currProbability = this.instantCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.instantCardList);

        }
        //planeswalker
        currProbability = this.planeswalkerCardList.Count / numberOfCards;
        cum_probability += currProbability;
        if (cum_probability >= rand)
        {
            return randomCardFromListByName(this.planeswalkerCardList);

        }
        //sorcery


        return randomCardFromListByName(this.sorceryCardList);
    }

    //prints out all the individual  cards in the deck
    public string printIndividualCards(Dictionary<string, DeckCard> cardList)
    {
        // Produces entries like "4 Forest | 2 Shock | ", with a trailing separator; a null list
        // gives an empty string.
        if (cardList == null)
            return "";

        string res = "";
        foreach (KeyValuePair<string, DeckCard> entry in cardList)
        {
            DeckCard value = entry.Value;
            res += value.cardCount + " " + value.card.name + " | ";
        }

        return res;
    }

    //counts all the individual cards in the list
    public int countIndividualCards(Dictionary<string, DeckCard> cardList)
    {
        // Same sum as listCardCount, but a null list gives 0 instead of throwing.
        if (cardList == null)
            return 0;

        int res = 0;
        foreach (KeyValuePair<string, DeckCard> entry in cardList)
        {
            DeckCard value = entry.Value;

            res += value.cardCount;
        }

        return res;
    }

    /// <summary>
    /// static helper function that selects a random card from a deck card dictionary
    /// </summary>
    /// <param name="cardList">deck card dictionary</param>
    /// <returns></returns>
    public static Card randomCardFromList(Dictionary<string, DeckCard> cardList)
    {
        // Walks the entries in enumeration order, adding copies/total for each. With Forest 3 and
        // Shock 1, rand 0.6 returns Forest at 0.75. The final return covers rounding that leaves
        // the last cumulative sum just under rand. The list needs at least one entry, since an
        // empty one leaves deckCard null.
        double rand = rnd.Next(0, int.MaxValue) / ((double)int.MaxValue);
        double cum_probability = 0;
        double numberOfCards = listCardCount(cardList);
        DeckCard deckCard = null;

        //stop at first card that cumulative prob>rand 
        foreach (KeyValuePair<string, DeckCard> entry in cardList)
        {
            deckCard = entry.Value;
            cum_probability += deckCard.cardCount / numberOfCards;
            if (cum_probability >= rand)
            {

                return deckCard.card;
            }
        }

        return deckCard.card;
    }

    /// <summary>
    /// static helper function that selects a random card from a deck card dictionary
    /// </summary>
    /// <param name="cardList">deck card dictionary</param>
    /// <returns></returns>
    public static Card randomCardFromListByName(Dictionary<string, DeckCard> cardList)
    {
        // Each entry adds 1/count regardless of copies: with 4 names the sums are 0.25, 0.5, 0.75
        // and 1, so rand 0.6 returns the third.
        double rand = rnd.Next(0, int.MaxValue) / ((double)int.MaxValue);
        double cum_probability = 0;
        double numberOfCards = cardList.Count;
        DeckCard deckCard = null;

        //stop at first card that cumulative prob>rand 
        foreach (KeyValuePair<string, DeckCard> entry in cardList)
        {
            deckCard = entry.Value;
            cum_probability += 1 / numberOfCards;
            if (cum_probability >= rand)
            {

                return deckCard.card;
            }
        }

        return deckCard.card;
    }
    public double mean_score()
    {
        // With N of 0 the double division gives NaN.
        return sum_X / N;
    }
    public double variance_of_score()
    {
        // Sample variance written as sum_X2/(N-1) minus sum_X²/(N(N-1)). For scores 2 and 4: N=2,
        // sum_X=6, sum_X2=20, giving 20 - 6×3 = 2. N of 1 divides by zero.
        return ((sum_X2) / (N - 1)) - ((sum_X / (N - 1)) * (sum_X / N));
    }

    public string generate_main_deck_guid()
    {
        // Concatenates the per-type signatures in a fixed type order and excludes the sideboard.
        // Decks with the same copies of the same ids in the same type lists get the same string,
        // whatever order the cards were added in.
        return "" + this.generate_list_guid(this.landCardList) + this.generate_list_guid(this.creatureCardList) + this.generate_list_guid(this.artifactCardList) + this.generate_list_guid(this.enchantmentCardList) + this.generate_list_guid(this.instantCardList) + this.generate_list_guid(this.planeswalkerCardList) + this.generate_list_guid(this.sorceryCardList);
    }


    /// <summary>
    /// Names are sorted with the invariant culture so the result does not depend on insertion
    /// order, then each entry with a nonzero count adds "id:count|". Forest id 3 ×4 and Shock id 7
    /// ×2 give "3:4|7:2|".
    /// </summary>
    public string generate_list_guid(Dictionary<string, DeckCard> cardList)
    {
        string[] card_names = new string[cardList.Count];
        int i = 0;
        foreach (var card_name in cardList.Keys)
        {
            card_names[i] = card_name;
            i++;
        }

        Array.Sort(card_names, StringComparer.InvariantCulture);
        string ret = "";

        foreach (var card_name in card_names)
        {
            if (cardList[card_name].cardCount != 0)
            {
                ret += cardList[card_name].card.id + ":" + cardList[card_name].cardCount + "|";
            }
        }
        return ret;
    }

    public void must_have(string card_name, int must_have)
    {
        // Sets the must-have floor only on a main-deck card that already has at least that many
        // copies. A request for 4 on a card with 2 copies is ignored without a message, while an
        // unknown name is logged.
        DeckCard card = getMainDeckDeckCardByName(card_name);
        if (card == null)
        {
            System.Console.WriteLine("in Deck.must_have() : no such card as " + card_name);
        }
        if (card != null && card.cardCount >= must_have)
        {
            card.mustHave = must_have;
        }
    }

    public Dictionary<string, DeckCard>[] getAllMainDeckDictionaries()
    {
        // Fixed type order matching generate_main_deck_guid, sideboard excluded; the elements are
        // the live dictionaries.
        return new Dictionary<string, DeckCard>[] { landCardList, creatureCardList, artifactCardList, enchantmentCardList, instantCardList, planeswalkerCardList, sorceryCardList };
    }

    public DeckCard getMainDeckDeckCardByName(string card_name)
    {
        // Returns the entry from the first list, in land-to-sorcery order, that contains the name,
        // or null.
        foreach (var my_list in getAllMainDeckDictionaries())
        {
            if (my_list.ContainsKey(card_name))
            {
                return my_list[card_name];
            }
        }
        return null;
    }
    public DeckCard getMainDeckDeckCardById(int id)
    {
        // Linear scan by card id across the main lists; the first match wins and null means not
        // found.
        foreach (var my_list in getAllMainDeckDictionaries())
        {

            foreach (var entry in my_list)
            {
                if (id == entry.Value.card.id)
                {
                    return entry.Value;
                }
            }
        }
        return null;

    }
    public DeckCard getSideboardDeckCardById(int id)
    {
        // Same id scan, but over the sideboard only.
        foreach (var entry in this.sideboard)
        {
            if (id == entry.Value.card.id)
            {
                return entry.Value;
            }
        }
        return null;

    }
    /// <summary>
    /// moves non-must nave cards to sideboard to get a smaller deck
    /// </summary>
    public void move_all_allowable_cards_to_sideboard()
    {
        // Keys are snapshotted with ToArray because moving the last copy removes the name from the
        // dictionary being iterated. The loop runs once per starting copy and moves one copy
        // whenever the count exceeds mustHave, leaving exactly mustHave copies; a card with
        // mustHave 0 goes entirely to the sideboard. deck_card is the same object the removal
        // decrements, so the check sees each move.
        foreach (var my_list in getAllMainDeckDictionaries())
        {
            foreach (var card_name in my_list.Keys.ToArray())
            {
                var deck_card = my_list[card_name];
                var deck_card_count = deck_card.cardCount;

                //keeps removing cards until we do not have a must have violation
                for (int i = 0; i < deck_card_count; i++)
                {
                    if (deck_card.cardCount > deck_card.mustHave)
                    {
                        this.moveCardFromDeckToSideboard(deck_card.card);
                    }
                }
            }
        }

    }


    /// <summary>
    /// takes a UI deck and translates it to an mtg deck
    /// </summary>
    /// <returns></returns>
    public mtg2.Deck translateUIDeck_To_mtgDeck()
    {
        // Expands every DeckCard into cardCount separate mtg2 cards: the main lists first in type
        // order, then the sideboard.
        var deck = new mtg2.Deck();

        try
        {
            deck.type = mtg2.Deck.DeckType.DECKLIST;

            var mainDeckLists = this.getAllMainDeckDictionaries();
            if (mainDeckLists != null)
            {
                //foreach dictionary
                foreach (var cardList in mainDeckLists)
                {
                    foreach (var card_name in cardList.Keys.ToArray())
                    {
                        var cur_deck_card = cardList[card_name];
                        var cur_card_count = cur_deck_card.cardCount;

                        //add card to deck
                        for (int i = 0; i < cur_card_count; i++)
                        {
                            deck.cards.Add(cur_deck_card.card.translateUICard_To_mtgCard());
                        }
                    }
                }
            }
            // Records the main-deck copy count before the sideboard cards are added.
            deck.initial_size = deck.cards.Count;
            //adds sideboard

            foreach (KeyValuePair<string, DeckCard> entry in this.sideboard)
            {
                DeckCard value = entry.Value;
                int copyCount = value.cardCount;
                for (int i = 0; i < copyCount; i++)
                {
                    deck.sideboard.Add(value.card.translateUICard_To_mtgCard());
                }
            }
            // The cache is replaced only on success. On an exception the flag and mtg2Deck keep
            // their previous values, and the partial deck is returned with the exception text in
            // notes.
            this.mtg2DeckIsCached = true;
            this.mtg2Deck = deck;

            return deck;
        }
        catch (Exception e)
        {
            System.Console.WriteLine("Exception in Deck translation UI to mtg2" + e.ToString());
            deck.notes = "Exception in Deck translation UI to mtg2" + e.ToString();
        }

        return deck;

    }

    public void clearAllCards()
    {
        // Empties every list and zeroes the totals and colors but leaves mtg2Deck and its flag
        // alone; translateMtgDeck_To_UIDeck depends on this when it clears the lists and then
        // reads that cache.
        this.sorceryCardList.Clear();
        this.instantCardList.Clear();
        this.planeswalkerCardList.Clear();
        this.creatureCardList.Clear();
        this.landCardList.Clear();
        this.artifactCardList.Clear();
        this.enchantmentCardList.Clear();
        this.sideboard.Clear();
        // Iterates a snapshot of the keys so that assigning through the indexer does not touch the
        // collection being enumerated.
        foreach (string color in new List<string>(this.deckColors.Keys))
            this.deckColors[color] = 0;
        this.totalCardCount = 0;

    }

    public bool translateMtgDeck_To_UIDeck(Dictionary<int, Card> cardUniverse)
    {
        // Returns false only when there is no cache, and in that case leaves the lists untouched.
        if (this.mtg2Deck == null)
        {
            return false;
        }
        this.clearAllCards();


        // Each mtg2 card's id is looked up in cardUniverse, and a new Card copy is added one copy
        // at a time, so counts, totals and colors come out as in a fresh build. Ids missing from
        // the universe are logged and skipped, and the method still returns true.
        foreach (var c in this.mtg2Deck.cards)
        {

            if (cardUniverse.ContainsKey(c.id))
            {
                Card toadd = new Card(cardUniverse[c.id]);
                this.addCardToDeck(toadd, false);
            }
            else
            {
                System.Console.WriteLine("Card Name " + c.name + " NOT FOUND id = " + c.id);
            }
        }
        foreach (var c in this.mtg2Deck.sideboard)
        {

            if (cardUniverse.ContainsKey(c.id))
            {
                Card toadd = new Card(cardUniverse[c.id]);
                this.addCardToDeck(toadd, true);
            }
            else
            {
                System.Console.WriteLine("Card Name " + c.name + " NOT FOUND id = " + c.id);
            }
        }

        return true;

    }
}
