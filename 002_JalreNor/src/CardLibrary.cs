/*
 * A singleton that loads every card from a CSV resource into a master list when it initializes,
 * then serves name and id lookups, colour, type and mana-value filters, and text card lists.
 * Queries hand out deepCopy() results rather than the stored objects. setRank is the only method
 * here that writes to the stored cards. Each filter takes an optional source list and falls back
 * to the full library when it is null, so one filter's output can feed the next, as in
 * GetCardsFilterType(types, GetCardsFilterColor(colors)).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using mtg2;

public class CardLibrary : Singleton<CardLibrary> {

	protected CardLibrary () {} 
    /// <summary>
    /// Master list filled once by Initialization; every lookup and filter reads it.
    /// </summary>
    private List<mtg2.Card> allCards;

    protected override void Initialization()
    {
        print("cardLibrary initialized");



        // Reads the text asset at Resources path Cards/CardsCSV; the printed load time covers only
        // the parse, not this read.
        string cardFile = Resources.Load<TextAsset>("Cards/CardsCSV").text;
        float timeStart = Time.realtimeSinceStartup;
        allCards = XrayFileReader.loadAllCardsFromCSV(cardFile);
        print("LoadTime: " + (Time.realtimeSinceStartup - timeStart));


        Singleton<RankManager>.LoadSingleton();     //Load rank manager. We could do this later, but don't want to wait on loading a background thread when we ask for ranks.
    }

    /// <summary>
    /// Returns one entry per requested name, in input order. A name that is not found adds a null
    /// entry, so the result is always as long as the names array.
    /// </summary>
    public List<mtg2.Card> getCardsbyName(string[] names, bool exactMatchOnly=false)
	{
		List<mtg2.Card> result = new List<mtg2.Card>();
		foreach (string s in names)
		{
			result.Add(getCardbyName(s, exactMatchOnly));
		}
		return result;
	}

    public mtg2.Card getCardbyName(string name, bool exactMatchOnly = false)
    {

        // Exact mode ignores case and trims whitespace on both sides before comparing; the first
        // card in library order wins.
        if (exactMatchOnly)
            {
                foreach (var card in allCards)
                {
                    if (card.name.ToLowerInvariant().Trim() == name.ToLowerInvariant().Trim())
                    {
                        return card.deepCopy();
                    }
                }
            Debug.Log("No Card named \"" + name + "\" was found");
            return null;
        }
        else{

            // Loose mode is a case-insensitive substring test with no trimming, so "bolt" matches
            // every name containing "bolt". Only the first match in library order is returned, and
            // the match count is logged.
            mtg2.Card[] result = allCards.Where(c => c.name.ToLowerInvariant().Contains(name.ToLowerInvariant())).ToArray();
            if(result.Length > 1){
                Debug.Log(result.Length + " cards Containg '" + name + "' were found but only the first was returned.");
            }else if(result.Length < 1){
                Debug.Log("No Card named \"" + name + "\" was found");
                return null;
            }

            return result[0].deepCopy();
        }
    }

    /// <summary>
    /// Uses case-insensitive but untrimmed equality, and keeps looping after a hit, so every stored
    /// card with that name gets the new rank.
    /// </summary>
    public void setRank(double newRank, string CardName)
    {
        bool cardFound = false;

        foreach (var card in allCards)
        {
            if (card.name.ToLowerInvariant() == CardName.ToLowerInvariant())
            {
                card.rank = newRank;
                cardFound = true;
            }
        }

        if (!cardFound)
            Debug.Log("No Card with that name was found");
    }

    /// <summary>
    /// Returns a copy of the first card with this id in library order, or null when none has it.
    /// </summary>
    public mtg2.Card GetCardbyId(int id)
    {

        mtg2.Card[] result = allCards.Where(c => c.id == id).ToArray();
        if (result.Length > 1)
        {
            Debug.Log(result.Length + " cards with that id was found but only the first was returned.");
        }
        else if (result.Length < 1)
        {
            Debug.Log("No Card with that id was found");
            return null;
        }

        return result[0].deepCopy();
    }

    public List<mtg2.Card> GetAllCards()
    {
        return allCards.Select(c => c.deepCopy()).ToList();
    }

    /// <summary>
    /// Keeps cards for which ColorMatches accepts the requested colours under the given mode,
    /// preserving source order.
    /// </summary>
    public List<mtg2.Card> GetCardsFilterColor(Constants.Card.Color[] colors = null, FilterMode filtermode = FilterMode.AtleastOne, List<mtg2.Card> source = null){
        if (source == null)
        {
            source = (allCards);
        }

        IEnumerable<mtg2.Card> matching = source.Where(
                c => this.ColorMatches(c, colors, filtermode)
            ).Select(c => c.deepCopy());
        return (matching.ToList());

    }

    public List<mtg2.Card> GetCardsFilterType(Constants.Card.Type[] types=null, List<mtg2.Card> source=null){
        if (source == null)
        {
            source = (allCards);
        }

        List<mtg2.Card> returnables = new List<mtg2.Card>();

        foreach (mtg2.Card element in source)
        {
            // A card is kept when its type string equals the enum name of any requested type; the
            // break stops a card from being added twice.
            foreach (Constants.Card.Type type in types){
                if(element.type == type.ToString()){
                    returnables.Add(element.deepCopy());
                    break;
                }
            }
        }


        return (returnables.ToList());

    }
    public List<mtg2.Card> GetCardsFilterCMC(int[] Costs = null, List<mtg2.Card> source = null){
        if (source == null)
        {
            source = (allCards);
        }

        List<mtg2.Card> returnables = new List<mtg2.Card>();

        foreach (mtg2.Card element in source)
        {
            foreach (int cost in Costs){
                // Cards with no cost count as mana value 0, so Costs {0} picks them up.
                if((element.cost == null? 0 : element.cost.CMC()) == cost){
                    returnables.Add(element.deepCopy());
                    break;
                }
            }
        }


        return (returnables.ToList());

    }

	/// <summary>
	/// Builds a string of colour letters for the card: lands use the first mana mode's produced
	/// colours, lands with no mana modes never match, and other cards use the coloured part of
	/// their cost. Each requested colour is compared by the first letter of its enum name.
	/// </summary>
	private bool ColorMatches(mtg2.Card c, Constants.Card.Color[] colors = null, FilterMode filtermode = FilterMode.AtleastOne)
	{
		
        string cost;
        if (c.isLand)
        {
            if (c.hasManaModes())
            {
                cost = c.getManaModes()[0].manaProduced.colorPieToString();
            }
            else
            {
                return false;
            }
        }
        else
        {
            cost = c.cost.ColoredManaToString();
        }
        // allmatch means every requested colour appears, atLeastOne means any does, and unwanted
        // means some letter in the cost was not requested.
        bool allmatch = true;
		bool atLeastOne = false;
		bool unwanted = false;
		foreach (Constants.Card.Color color in colors)
		{
			bool colorFound = false;
			for (int i = 0; i < cost.Length; i++){
				if (cost[i] == color.ToString()[0])
				{
					atLeastOne = true;
					colorFound = true;
				}
				else if (!unwanted){
					bool isRequested = false;
					foreach (Constants.Card.Color requestedColor in colors){
						if(cost[i] == requestedColor.ToString()[0]){
							isRequested = true;
						}
					}
					if (!isRequested)
						unwanted = true;
				}
			}
			if (!colorFound)
				allmatch = false;
		}

        // For requested letters R and G and cost letters RGW, allmatch and atLeastOne are true and
        // unwanted is true. So All and AtleastOne accept, while Exact and Only reject. A cost with
        // no coloured letters passes Only but fails All.
        if (filtermode == FilterMode.All)
        {
            return (allmatch && atLeastOne);
        }
        else if (filtermode == FilterMode.Exact)
        {
            return (allmatch && !unwanted);
        }
        else if (filtermode == FilterMode.Only)
        {
            return (!unwanted);
        }
        return atLeastOne;
    }

    /// <summary>
    /// Counts copies by exact, case-sensitive name and writes one "count name" line per distinct
    /// name, so three copies give "3 Name". Lines follow the dictionary's key enumeration.
    /// </summary>
    public string ToCardList(List<mtg2.Card> cards)
    {
        Dictionary<string, int> countByName = new Dictionary<string, int>();

        foreach (mtg2.Card card in cards)
        {
            if (countByName.ContainsKey(card.name))
            {
                countByName[card.name]++;
            }
            else
            {
                countByName.Add(card.name, 1);
            }
        }

        string cardListText = string.Empty;
        foreach (string cardName in countByName.Keys)
        {
            cardListText = cardListText + countByName[cardName] + " " + cardName + System.Environment.NewLine;
        }

        return cardListText;
    }
}
