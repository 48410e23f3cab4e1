/*
 * Holds one card's catalog data as loaded from a CSV export and turns it into the engine's
 * mtg2.Card. loadCardListFromFile reads the file and loadAllCardsFromCSV splits it into a grid.
 * Each named row goes through loadCardFromCSVRow into the string constructor, which parses enums,
 * JSON lists and effect lists and fills in defaults. translateUICard_To_mtgCard later builds the
 * engine card from those fields and uses a card-specific script class when one matches the name.
 * GameCard uses the copy constructor so each game works on its own Card object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#region


#endregion

[Serializable]
public class Card
{
    private int _id;
    private int _multiverseId;
    private string _name;
    private string _description;
    /// <summary>
    /// One letter per colored mana symbol, such as "RG"; convertedManaCost counts each letter as
    /// one.
    /// </summary>
    private string _manaColored;
    /// <summary>
    /// Generic mana amount kept as text, such as "2"; it is parsed only when a number is needed,
    /// and the loaders also sort on it as a string.
    /// </summary>
    private string _manaGeneric;
    private List<Effect> _costToPlay;
    private Constants.Card.Type _type;
    private Constants.Card.FunctionType _functionType;
    private List<string> _subtypes;
    private Constants.Game.Speed _speed;
    private Constants.Card.Rarity _rarity;
    /// <summary>
    /// Defaults to 50 whenever the parsed value is 0, whether the cell was empty, unparsable or an
    /// explicit "0".
    /// </summary>
    private double _rank;
    private List<string> _keywords;
    private int _variantId;
    private Constants.Game.Zone _fromZone;
    private Constants.Game.Zone _toZone;
    private Constants.Card.State _initialState;
    private int _power;
    private int _toughness;
    /// <summary>
    /// Stored as given; nothing in this class parses or checks it.
    /// </summary>
    private string _triggerPattern;
    private List<Effect> _effects;
    /// <summary>
    /// Always null after the CSV constructor; it is filled only by assignment or by copying another
    /// card.
    /// </summary>
    private List<Card> _variants;

    /// <summary>
    /// Each argument is the raw text of one CSV cell. Numeric fields use TryParse and fall back to
    /// 0. Enum fields use Enum.Parse with case ignored, so text that names no member throws. An
    /// empty functionType, rarity, fromZone, toZone or initialState is first replaced by a default,
    /// but speed has no default and must name a valid Speed.
    /// </summary>
    public Card(string id, string multiverseId, string name, string description, string manaColor, string manaCost, string type, string functionType,
        string subtypesJSON,
        string speed, string rarity, string rank, string keywordsJSON, string variantId, string fromZone, string toZone, string initialState, string power,
        string toughness, string effectsJSON, string triggerPattern, string costToPlayJSON)
    {
        int.TryParse(id, out _id);
        int.TryParse(multiverseId, out _multiverseId);
        // Quotes are removed, so a CSV-quoted "Llanowar Elves" is stored without its quote marks.
        name = name.Replace("\"", "");
        _name = name;
        _description = description;
        _manaColored = manaColor;
        _manaGeneric = manaCost;
        _triggerPattern = triggerPattern;

        try
        {
            this._type = Constants.Card.Type.none;
            
            // The checks are not exclusive, so the last match in this order wins: "Artifact
            // Creature" ends as artifact and "Creature Token" ends as token. Text matching none of
            // them stays none.
            if (type.ToLower().Contains("creature"))
            {
                this._type = Constants.Card.Type.creature;
            }
            if(type.ToLower().Contains("artifact"))
            {
                this._type = Constants.Card.Type.artifact;
            }
            if(type.ToLower().Contains("emblem"))
            {
                this._type = Constants.Card.Type.emblem;
            }
            if (type.ToLower().Contains("enchantment"))
            {
                this._type = Constants.Card.Type.enchantment;
            }
            if (type.ToLower().Contains("instant"))
            {
                this._type = Constants.Card.Type.instant;
            }
            if (type.ToLower().Contains("land"))
            {
                this._type = Constants.Card.Type.land;
            }
            if (type.ToLower().Contains("planeswalker"))
            {
                this._type = Constants.Card.Type.planeswalker;
            }
            if (type.ToLower().Contains("sorcery"))
            {
                this._type = Constants.Card.Type.sorcery;
            }
            if (type.ToLower().Contains("token"))
            {
                this._type = Constants.Card.Type.token;
            }
        }
        catch (Exception e)
        {
            // A null type reaches here through ToLower and leaves the card typed none.
            this._type = Constants.Card.Type.none;
        }

        if (functionType == null || functionType == "")
            functionType = "spell";
        _functionType = (Constants.Card.FunctionType)Enum.Parse(typeof (Constants.Card.FunctionType), functionType, true);

        _subtypes = loadSubtypes(subtypesJSON);

        _speed = (Constants.Game.Speed)Enum.Parse(typeof (Constants.Game.Speed), speed, true);

        if (rarity == null || rarity == "")
            rarity = "common";
        // Contains is case-sensitive here: "Mythic Rare" becomes "mythic" and "Basic Land" becomes
        // "basic". Any other text must already equal a Rarity member name, ignoring case.
        if (rarity.Contains("Mythic"))
            rarity = "mythic";
        if (rarity.Contains("Basic"))
            rarity = "basic";
        _rarity = (Constants.Card.Rarity)Enum.Parse(typeof (Constants.Card.Rarity), rarity, true);

        double.TryParse(rank, out _rank);
        if (_rank == 0)
            _rank = 50;

        _keywords = loadKeywords(keywordsJSON);

        int.TryParse(variantId, out _variantId);

        if (fromZone == null || fromZone == "")
            fromZone = "hand";
        if (toZone == null || toZone == "")
            toZone = "graveyard";
        _fromZone = (Constants.Game.Zone)Enum.Parse(typeof (Constants.Game.Zone), fromZone, true);
        _toZone = (Constants.Game.Zone)Enum.Parse(typeof (Constants.Game.Zone), toZone, true);
        if (initialState == null || initialState == "")
            initialState = "untapped";
        _initialState = (Constants.Card.State)Enum.Parse(typeof (Constants.Card.State), initialState, true);
        int.TryParse(power, out _power);
        int.TryParse(toughness, out _toughness);

        // Empty or invalid JSON gives an empty list rather than null.
        _effects = Effect.loadEffectList(effectsJSON);
        _variants = null;
        _costToPlay = Effect.loadEffectList(costToPlayJSON);


        // A card with colored symbols and a generic cell of "0", such as "R" with "0", keeps only
        // "R". convertedManaCost then reads the empty generic part as zero.
        if (manaColored != "" && manaGeneric == "0")
            manaGeneric = "";
        // The type property returns the enum name, so this compares with "land". Land costs are
        // blanked, and manaColored is reused to hold the mana the land produces.
        if (this.type == "land") //land cards don't follow copy format
        {
            manaColored = "";
            manaGeneric = "";

            // Only the first addMana effect counts. Its first parameter is mana text, which
            // translateMana parses and colorPieToString turns back into letters.
            List<Effect> effects = this.effects.FindAll(effect => effect.func.Equals(Constants.Effect.Type.addMana.ToString()));
            if (effects.Count > 0)
            {
                if (effects[0].func.Equals(Constants.Effect.Type.addMana.ToString()))
                {
                    String paramMana = effects[0].param[0].ToString();
                    this.manaColored = mtg2.decks.CardConverterFile.translateMana(paramMana).colorPieToString();
                }
            }

            //check name for basic land and add the proper mana symbol, unless an addMana effect gave it
            if (effects.Count == 0)
            {
            // Contains allows names like "Snow-Covered Forest" to get "G". A name containing
            // several of these words gets one letter appended for each match.
            if (this.name.ToLower().Contains("forest"))
            {
                this.manaColored += "G";
            }
            if (this.name.ToLower().Contains("plains"))
            {
                this.manaColored += "W";
            }
            if (this.name.ToLower().Contains("island"))
            {
                this.manaColored += "U";
            }
            if (this.name.ToLower().Contains("swamp"))
            {
                this.manaColored += "B";
            }
            if (this.name.ToLower().Contains("mountain"))
            {
                this.manaColored += "R";
            }
            if (this.name.ToLower().Contains("waste"))
            {
                // A name containing "waste" also gets a generic value of "1", so convertedManaCost
                // gives 2 (1 plus the letter C).
                this.manaColored += "C";
                this.manaGeneric = "1";
            }
            }
        }
    }

    /// <summary>
    /// Builds new lists, but the Effect and variant Card objects inside them are shared with the
    /// source card. effects and costToPlay go straight into List constructors, so they must be
    /// non-null. The type is copied by converting its name back through Enum.Parse.
    /// </summary>
    public Card(Card card)
    {
        _id = card.id;
        _multiverseId = card.multiverseId;
        _name = card.name;
        _description = card.description;
        _manaColored = card.manaColored;
        _manaGeneric = card.manaGeneric;
        _triggerPattern = card.triggerPattern;

        _type = (Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), card.type, true);
        _functionType = card.functionType;
        if (card.subtypes != null)
            _subtypes = new List<string>(card.subtypes);
        _speed = card.speed;
        _rarity = card.rarity;
        _rank = card.rank;
        if (card.keywords != null)
            _keywords = new List<string>(card.keywords);
        _variantId = card.variantId;
        _fromZone = card.fromZone;
        _toZone = card.toZone;
        _initialState = card.initialState;
        _power = card.power;
        _toughness = card.toughness;

        _effects = new List<Effect>(card.effects);
        if (card.variants != null)
            _variants = new List<Card>(card.variants);
        else
            _variants = null;
        _costToPlay = new List<Effect>(card.costToPlay);
    }

    public Card()
    {
    }

    /// <summary>
    /// Sets only the display fields passed in. effects, costToPlay, subtypes, keywords and variants
    /// stay null.
    /// </summary>
    public Card(string manaColor, string manaCost, string name, Constants.Card.Type type, string description, int power, int toughness)
    {
        _manaColored = manaColor;
        _manaGeneric = manaCost;
        _name = name;
        _type = type;
        _description = description;
        _power = power;
        _toughness = toughness;
    }

	//converts this card's attributes into a game engine card
	public mtg2.Card translateUICard_To_mtgCard()
	{
        mtg2.Card c;  //c is the generic card file, but we want to use the custom card scripts, so use customcard scripts
        // Type.GetType with a name that has no assembly part searches only the calling assembly
        // and mscorlib. A script class is therefore found only when it is in this assembly, under
        // namespace mtg3, with the normalized card name.
        Type customType = Type.GetType("mtg3." + mtg3.NameCrap.NormalizeCardName(this.name));
        if (customType != null)
        {
            c = (mtg3.Card)Activator.CreateInstance(customType);
        }
        else
        {
            c = new mtg2.Card();
        }
        c.id = this.id;
        c.name = this.name;
        c.rank = this.rank;
        c.Power = this.power;
        c.Toughness = this.toughness;
        c.type = this.type.ToString();

        // When the script class already defines mana modes, tapping for mana is simply turned on.
        // Otherwise a single mode is built from the card's first addMana effect, if there is one.
        if (c.hasManaModes())
        {
            c.setCanManaTap(true);
        }
        else
        {
            List<Effect> effects = this.effects.FindAll(effect => effect.func.Equals(Constants.Effect.Type.addMana.ToString()));
            if (effects.Count > 0)
            {
                if (effects[0].func.Equals(Constants.Effect.Type.addMana.ToString()))
                {
                    c.setCanManaTap(true);
                    String paramMana = effects[0].param[0].ToString();
                    mtg2.ManaMode mm = new mtg2.ManaMode();
                    mm.manaProduced = mtg2.decks.CardConverterFile.translateMana(paramMana);
                    // The array has one slot holding that element type's default value; no
                    // activation cost is filled in.
                    mm.activationCosts = new mtg2.ManaMode.Cost[1];
                    c.setManaMode(mm);
                }
            }
        }

        // _type holds one value, so at most one of these flags is set. Sorcery sets isInstant
        // false explicitly.
        if (this._type == Constants.Card.Type.land)
        {
            c.isLand = true;
        }
        if (this._type == Constants.Card.Type.creature)
        {
            c.isCreature = true;
        }
        if (this._type == Constants.Card.Type.instant)
        {
            c.isInstant = true;
        }
        if (this._type == Constants.Card.Type.sorcery)
        {
            c.isInstant = false;
        }
        if (this._type == Constants.Card.Type.artifact)
        {
            c.isArtifact = true;
        }
        if (this._type == Constants.Card.Type.enchantment)
        {
            c.isEnchantment = true;
        }
        // A cost already set by a script class is kept. Otherwise the generic part comes before
        // the colored part, so "2" and "RG" are translated as "2RG".
        if (c.cost == null && !c.isLand) //but are not land card types
        {
            c.cost = mtg2.decks.CardConverterFile.translateMana(this._manaGeneric + this._manaColored);
        }

        // Lands get their basic mana mode, and then their cost is cleared even when a script class
        // set one.
        if (c.isLand)
        {
            fixBasicLand(c);
        }

        if (c.isLand)
            c.cost = null;

        return (c);
    }

    /// <summary>
    /// Matches the whole lowercased name exactly, unlike the constructor's Contains checks, so
    /// "Snow-Covered Forest" gets no mode here. Any cost it had is reset, and tapping for mana is
    /// always enabled. Nick is set to the one-letter symbol of the mode.
    /// </summary>
    private void fixBasicLand(mtg2.Card basic)
    {
        if (basic.cost != null)
        {
            basic.cost.reset();
        }
        basic.setCanManaTap(true);
        if (basic.name.ToLower().Equals("forest"))
        {
            mtg2.ManaMode fm = new mtg2.ManaMode();
            fm.activationCosts = new mtg2.ManaMode.Cost[1];
            fm.manaProduced = new mtg2.ManaShard(0, 1, 0, 0, 0, 0, 0, 0, 0);
            fm.manaProduced.colorPieToString();
            basic.setManaMode(fm);
            basic.Nick = "G";
        }
        if (basic.name.ToLower().Equals("swamp"))
        {
            mtg2.ManaMode sm = new mtg2.ManaMode();
            sm.activationCosts = new mtg2.ManaMode.Cost[1];
            sm.manaProduced = new mtg2.ManaShard(0, 0, 0, 0, 1, 0, 0, 0, 0);
            sm.manaProduced.colorPieToString();
            basic.setManaMode(sm);
            basic.Nick = "B";
        }
        if (basic.name.ToLower().Equals("island"))
        {
            mtg2.ManaMode im = new mtg2.ManaMode();
            im.activationCosts = new mtg2.ManaMode.Cost[1];
            im.manaProduced = new mtg2.ManaShard(0, 0, 0, 1, 0, 0, 0, 0, 0);
            im.manaProduced.colorPieToString();
            basic.setManaMode(im);
            basic.Nick = "U";
        }
        if (basic.name.ToLower().Equals("mountain"))
        {
            mtg2.ManaMode mm = new mtg2.ManaMode();
            mm.activationCosts = new mtg2.ManaMode.Cost[1];
            mm.manaProduced = new mtg2.ManaShard(1, 0, 0, 0, 0, 0, 0, 0, 0);
            mm.manaProduced.colorPieToString();
            basic.setManaMode(mm);
            basic.Nick = "R";
        }
        if (basic.name.ToLower().Equals("plains"))
        {
            mtg2.ManaMode pm = new mtg2.ManaMode();
            pm.activationCosts = new mtg2.ManaMode.Cost[1];
            pm.manaProduced = new mtg2.ManaShard(0, 0, 1, 0, 0, 0, 0, 0, 0);
            pm.manaProduced.colorPieToString();
            basic.setManaMode(pm);
            basic.Nick = "W";
        }
        if (basic.name.ToLower().Equals("waste"))
        {
            mtg2.ManaMode cm = new mtg2.ManaMode();
            cm.activationCosts = new mtg2.ManaMode.Cost[1];
            cm.manaProduced = new mtg2.ManaShard(0, 0, 0, 0, 0, 1, 0, 0, 0);
            cm.manaProduced.colorPieToString();
            basic.setManaMode(cm);
            basic.Nick = "C";
        }

        //force add manacolored
        if (basic.getManaModes() != null)
        {
            this.manaColored = basic.getManaModes()[0].manaProduced.colorPieToString(); //basic lands only have one possible ManaMode and therefore manaProduced
        }
    }

    public int id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }
    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
    public string manaColored
    {
        get
        {
            return _manaColored;
        }
        set
        {
            _manaColored = value;
        }
    }
    public string manaGeneric
    {
        get
        {
            return _manaGeneric;
        }
        set
        {
            _manaGeneric = value;
        }
    }
    public Constants.Game.Speed speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
        }
    }

    public string description
    {
        get
        {
            return _description;
        }
        set
        {
            _description = value;
        }
    }
    public Constants.Card.State initialState
    {
        get
        {
            return _initialState;
        }
        set
        {
            _initialState = value;
        }
    }
    public int power
    {
        get
        {
            return _power;
        }
        set
        {
            _power = value;
        }
    }
    public int toughness
    {
        get
        {
            return _toughness;
        }
        set
        {
            _toughness = value;
        }
    }

    public Constants.Game.Zone fromZone
    {
        get
        {
            return _fromZone;
        }
        set
        {
            _fromZone = value;
        }
    }
    public Constants.Game.Zone toZone
    {
        get
        {
            return _toZone;
        }
        set
        {
            _toZone = value;
        }
    }
    public int variantId
    {
        get
        {
            return _variantId;
        }
        set
        {
            _variantId = value;
        }
    }

    //JSON string attributes
    public string type
    {
        get
        {
            return _type.ToString();
        }
        set
        {
            // Unlike the constructor, this parse is case-sensitive, so the value must match an
            // enum member's exact spelling, such as "land".
            _type = (Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), value);
        }
    }
    public string triggerPattern
    {
        get
        {
            return _triggerPattern;
        }
        set
        {
            _triggerPattern = value;
        }
    }
    public List<Card> variants
    {
        get
        {
            return _variants;
        }
        set
        {
            _variants = value;
        }
    }
    public List<Effect> effects
    {
        get
        {
            return _effects;
        }

        set
        {
            _effects = value;
        }
    }

    public int multiverseId
    {
        get
        {
            return _multiverseId;
        }
        set
        {
            _multiverseId = value;
        }
    }

    public Constants.Card.FunctionType functionType
    {
        get
        {
            return _functionType;
        }
        set
        {
            _functionType = value;
        }
    }

    public List<string> subtypes
    {
        get
        {
            return _subtypes;
        }
        set
        {
            _subtypes = value;
        }
    }

    public Constants.Card.Rarity rarity
    {
        get
        {
            return _rarity;
        }
        set
        {
            _rarity = value;
        }
    }

    public double rank
    {
        get
        {
            return _rank;
        }
        set
        {
            _rank = value;
        }
    }

    public List<string> keywords
    {
        get
        {
            return _keywords;
        }
        set
        {
            _keywords = value;
        }
    }

    public List<Effect> costToPlay
    {
        get
        {
            return _costToPlay;
        }
        set
        {
            _costToPlay = value;
        }
    }

    /// <summary>
    /// Joins name, colored mana, type name and description in lowercase so a search can use a
    /// single Contains call.
    /// </summary>
    public String allCardText()
    {
        String search = _name + " " + _manaColored + " " + _type + " " + _description;
        return (search.ToLower());
    }

    /// <summary>
    /// Rows are keyed by their id column. A later row with the same id replaces an earlier one, and
    /// rows whose id does not parse all share key 0.
    /// </summary>
    public static Dictionary<int, Card> loadAllCardsFromCSV(string cardCSVText)
    {
        Dictionary<int, Card> result = new Dictionary<int, Card>();
        string[,] table = CSVReader.SplitCsvGrid(cardCSVText);

        // Row 0 is the header; a row is loaded only when its name column is non-empty once quotes
        // and carriage returns are removed.
        int keyColumn = (int)Constants.ExcelColumn.name;
        // The grid is indexed [column, row], so GetLength(1) is the row count.
        for (int i = 1; i < table.GetLength(1); i++)
        {
            string currentCell = table[keyColumn, i];
            if (currentCell != null)
            {
                currentCell = currentCell.Replace("\"", "");
                currentCell = currentCell.Replace("\r", "");
                if (!currentCell.Equals(""))
                {
                    Card c = loadCardFromCSVRow(table, i);
                    result[c.id] = c;
                }
            }
        }

        // manaGeneric is compared as a string, so "" sorts first and "10" sorts before "2". Ties
        // are broken by the number of colored symbols and then by the colored text.
        result = result.OrderBy(o => o.Value._manaGeneric).ThenBy(o => o.Value._manaColored.Length).ThenBy(o => o.Value._manaColored).ToDictionary(o => o.Key, o => o.Value);


        return result;
    }

    public static List<Card> loadAllCardsFromCSVSorted(string cardCSVText)
    {
        
        // Applies the same ordering again on a List, which keeps the order explicitly instead of
        // relying on dictionary enumeration.
        return new List<Card>(loadAllCardsFromCSV(cardCSVText).Values).OrderBy(o => o._manaGeneric).ThenBy(o => o._manaColored.Length).ThenBy(o => o._manaColored).ToList();
    }

    /// <summary>
    /// Column positions come from the integer values of Constants.ExcelColumn, so that enum must
    /// match the CSV header order.
    /// </summary>
    private static Card loadCardFromCSVRow(string[,] table, int row)
    {
        return new Card(table[(int)Constants.ExcelColumn.id, row],
                        table[(int)Constants.ExcelColumn.multiverseId, row],
                        table[(int)Constants.ExcelColumn.name, row],
                        table[(int)Constants.ExcelColumn.description, row],
                        table[(int)Constants.ExcelColumn.manaColored, row],
                        table[(int)Constants.ExcelColumn.manaGeneric, row],
                        table[(int)Constants.ExcelColumn.type, row],
                        table[(int)Constants.ExcelColumn.functionType, row],
                        table[(int)Constants.ExcelColumn.subtypes, row],
                        table[(int)Constants.ExcelColumn.speed, row],
                        table[(int)Constants.ExcelColumn.rarity, row],
                        table[(int)Constants.ExcelColumn.rank, row],
                        table[(int)Constants.ExcelColumn.keywords, row],
                        table[(int)Constants.ExcelColumn.variantId, row],
                        table[(int)Constants.ExcelColumn.fromZone, row],
                        table[(int)Constants.ExcelColumn.toZone, row],
                        table[(int)Constants.ExcelColumn.initialState, row],
                        table[(int)Constants.ExcelColumn.power, row],
                        table[(int)Constants.ExcelColumn.toughness, row],
                        table[(int)Constants.ExcelColumn.effects, row],
                        table[(int)Constants.ExcelColumn.triggerPattern, row],
                        table[(int)Constants.ExcelColumn.costToPlay, row]);
    }

    /// <summary>
    /// Example: generic "3" and colored "UU" give 5. A generic value that does not parse, such as
    /// "X", counts as 0 because TryParse sets its out value to 0 on failure.
    /// </summary>
    public int convertedManaCost()
    {
        int result = 0;
        if (!_manaGeneric.Equals(""))
        {
            int.TryParse(this._manaGeneric, out result);
        }
        if (!this._manaColored.Equals(""))
        {
            result += this._manaColored.Length;
        }
        return result;
    }

    /// <summary>
    /// Same calculation for raw strings; both arguments must be non-null because Equals is called
    /// on them.
    /// </summary>
    public static int convertedManaCost(string manaGeneric, string manaColored)
    {
        int result = 0;
        if (!manaGeneric.Equals(""))
        {
            int.TryParse(manaGeneric, out result);
        }
        if (!manaColored.Equals(""))
        {
            result += manaColored.Length;
        }
        return result;
    }

    /// <summary>
    /// Expects a JSON array of strings, such as ["Elf","Warrior"]. Null, empty or invalid input
    /// gives an empty list.
    /// </summary>
    private List<string> loadSubtypes(string subtypesJSON)
    {
        List<string> result = new List<string>();

        try
        {
            if (subtypesJSON != null)
                if (!subtypesJSON.Equals(""))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(subtypesJSON);
                }
        }
        catch (Exception e)
        { }

        return result;
    }

    /// <summary>
    /// Same rules as loadSubtypes: a JSON string array, with an empty list for null, empty or
    /// invalid input.
    /// </summary>
    private List<string> loadKeywords(string keywordsJSON)
    {
        List<string> result = new List<string>();

        try
        {
            if (keywordsJSON != null)
                if (!keywordsJSON.Equals(""))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(keywordsJSON);
                }
        }
        catch (Exception e)
        { }

        return result;
    }

    public static Dictionary<int, Card> loadCardListFromFile(bool print = false)
    {
        // The path is relative to the working directory, and the file is read as ISO-8859-1
        // (Latin-1) text.
        string path = "../../../Resources/Cards/CardsCSV.csv";
        string cardCSVText = System.IO.File.ReadAllText(path, System.Text.Encoding.GetEncoding("iso-8859-1"));
        Dictionary<int, Card> _cardList = Card.loadAllCardsFromCSV(cardCSVText);

        //print result to screen
        if(print) //print if a parameter is including in the function loadCardListFromFile
        {
            // With print set, only cards whose name contains "Fatal" are written, with their
            // costToPlay.
            foreach (Card c in _cardList.Values)
            {
                if(c.name.Contains("Fatal"))
                    System.Console.WriteLine(c.name + " " + c.costToPlay);
            }
        }


        return _cardList;

    }
}
