/*
 * Wraps a card for one game: its own copy of the Card, the list of variants it can become, and its
 * tapped, zone and turn-played state. A new instance starts untapped in the library.
 * canProduceMana and addMana both use the first addMana effect of the wrapped card. addMana runs
 * that effect through Effect.invokeEffectFunction, which adds the mana to the current game.
 */
using System;
using System.Collections.Generic;

public class GameCard
{
    private Card _card; //can permanently modify this object for the duration of the game
    private List<Card> _cardVariants; //a card can have many variants
    private bool _isTapped;
    private Constants.Game.Zone _zone;
    private int _turnCardPlayed;

    public GameCard(Card card)
    {
        // The copy lets this game change card fields without touching the catalog card, though the
        // Effect objects are still shared.
        _card = new Card(card);
        if (card.variants != null)
            _cardVariants = new List<Card>(card.variants);
        else
            _cardVariants = new List<Card>();

        // The game's own copy is appended last, so the variant list always has at least one entry.
        _cardVariants.Add(_card);


        this._isTapped = false;
        this._zone = Constants.Game.Zone.library;

    }

    public Card card
    {
        get
        {
            return _card;
        }
        set
        {
            _card = value;
        }
    }

    public List<Card> cardVariants
    {
        get
        {
            return _cardVariants;
        }
        set
        {
            _cardVariants = value;
        }
    }

    public bool isTapped
    {
        get
        {
            return _isTapped;
        }
        set
        {
            _isTapped = value;
        }
    }

    public Constants.Game.Zone zone
    {
        get
        {
            return _zone;
        }
        set
        {
            _zone = value;
        }
    }
  
    public int turnCardPlayed
    {
        get
        {
            return _turnCardPlayed;
        }

        set
        {
            _turnCardPlayed = value;
        }
    }

    public bool canProduceMana(out String manaColored)
    {
        List<Effect> effects = _card.effects.FindAll(effect => effect.func.Equals(Constants.Effect.Type.addMana.ToString()));
        if (effects.Count > 0)
        {
            if (effects[0].func.Equals(Constants.Effect.Type.addMana.ToString()))
            {
                // Returns the first parameter of the first addMana effect as text, such as "G".
                // That effect must have at least one parameter.
                manaColored = effects[0].param[0].ToString();
                return true;
            }
        }
        manaColored = "";
        return (false);
    }

   

    public bool canProduceMana()
    {
        string s = "";
        return canProduceMana(out s);
    }

    /// <summary>
    /// Does nothing when the card has no addMana effect.
    /// </summary>
    public void addMana()
    {
        List<Effect> effects = _card.effects.FindAll(effect => effect.func.Equals(Constants.Effect.Type.addMana.ToString()));
        if (effects.Count > 0)
        {
            if (effects[0].func.Equals(Constants.Effect.Type.addMana.ToString()))
            {
                effects[0].invokeEffectFunction();
            }
        }
    }

  
}
