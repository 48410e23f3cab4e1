/*
 * Drives one card row in the deck builder. `init` or `UIinit` fills the name, type,
 * power/toughness and mana icons from a `Card`. The click handlers pass this row's GameObject to
 * the `IDeckEditor` component on the stored deck-builder object, and ignore clicks when none was
 * given. The `isAddedToDeck` and `isAddedToSideboard` flags pick the arguments each button sends
 * and decide whether `cardManaCostText` shows the copy count or stays blank, so `init` sets them
 * before drawing. The info click fills the `InfoPanelManager` instance captured in `Awake`.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPrefabController : MonoBehaviour
{
    /// <summary>
    /// Copy count: `init` resets it to 1, `bumpCount` raises it, and `Count` exposes it. It only
    /// appears on screen when one of the two flags is set.
    /// </summary>
    private int count;
    private Card card;
    /// <summary>
    /// Object whose `IDeckEditor` component receives every add and remove call; while null, all
    /// four button handlers do nothing.
    /// </summary>
    private GameObject deckBuilderControllerScript;
    public bool isAddedToDeck;
    public bool isAddedToSideboard;

    public Text cardManaCostText;
    public Text cardNameText;
    public Text cardTypeText;
    public Text cardPowerToughnessText;
    public Text cardDescriptionText;
    public GameObject cardColorPanel;
    public GameObject addButton;
    public GameObject removeButton;
    public GameObject addToSideboardButton;
    public GameObject removeFromSideboardButton;
    private InfoPanelManager infoPanel;

	// Use this for initialization
	void Start() {
    }

    private void Awake() {
        // Captured once here, so a later change to `InfoPanelManager.instance` is not seen by this
        // row.
        infoPanel = InfoPanelManager.instance;
    }

    // Update is called once per frame
    void Update() {	
	}

    //active info panel on click
    public void onInfoClick() {
        LoggingUtils.Log(string.Format("Info: {0}", cardNameText.text));

        // The rank is looked up again by its exact card name in the library rather than read from
        // the held card, so the name must exist there.
        float rank = (float)Singleton<CardLibrary>.Instance.getCardbyName(card.name, true).rank;

        infoPanel.gameObject.SetActive(true);

        //set info panel
        infoPanel.CardName.text = card.name;
        infoPanel.Desctiption.text = card.description;
        infoPanel.Rank.text = rank.ToString();
        infoPanel.ShowStars(rank);

        // Upper-cases only the first letter of the enum name, e.g. "common" becomes "Common".
        var rarity = card.rarity.ToString();
        infoPanel.Rarity.text = rarity.Substring(0, 1).ToUpper() + rarity.Substring(1, rarity.Length - 1);
    }

    public void onAddClick()
    {
        if (deckBuilderControllerScript != null)
        {
            // A sideboard row always sends true, true; any other row sends `!isAddedToDeck`, so a
            // collection row passes true and a main-deck row passes false.
            if (isAddedToSideboard)
            {
                deckBuilderControllerScript.GetComponent<IDeckEditor>().addToDeck(gameObject, true, true);
            }
            else
            {
                deckBuilderControllerScript.GetComponent<IDeckEditor>().addToDeck(gameObject, !isAddedToDeck, false);
            }
             
        }

    }

    public void onRemoveClick()
    {
        if (deckBuilderControllerScript != null)
        {
            if (isAddedToSideboard)
            {
                // The second argument mirrors the row's sideboard flag, telling the editor which
                // list the row came from.
                deckBuilderControllerScript.GetComponent<IDeckEditor>().removeFromDeck(gameObject, true);
            }
            else
            {
                deckBuilderControllerScript.GetComponent<IDeckEditor>().removeFromDeck(gameObject, false);
            }
            
        }
    }

    public void onAddToSideboardClick()
    {
        if (deckBuilderControllerScript != null)
        {
            // Two editor calls: the row is added with the sideboard arguments first, then removed
            // with false.
            deckBuilderControllerScript.GetComponent<IDeckEditor>().addToDeck(gameObject, true, true);
            deckBuilderControllerScript.GetComponent<IDeckEditor>().removeFromDeck(gameObject, false);
        }

    }

    public void onRemoveFromSideboardClick()
    {
        if (deckBuilderControllerScript != null)
        {
            // Mirror of the sideboard move: the main-deck add comes first, then the remove with
            // true.
            deckBuilderControllerScript.GetComponent<IDeckEditor>().addToDeck(gameObject, !isAddedToDeck, false);
            deckBuilderControllerScript.GetComponent<IDeckEditor>().removeFromDeck(gameObject, true);
        }
    }

    public void UIinit(Card card)
    {
        this.card = card;
        setCardText();
        setCardColor();
        gameObject.name = card.name;
    }

    public void init(Card card, GameObject deckBuilderControllerScript = null, bool isAddedToDeck = false, bool isAddedToSideboard = false)
    {
        // Each `init` restarts the count at 1, whatever an earlier use of this object had reached.
        count = 1;
        this.deckBuilderControllerScript = deckBuilderControllerScript;
        // The flags are assigned before UIinit, which builds the count text from them.
        this.isAddedToDeck = isAddedToDeck;
        this.isAddedToSideboard = isAddedToSideboard;
        UIinit(card);

        // Button visibility is only set for deck rows; a row with `isAddedToDeck` false, even a
        // sideboard one, keeps the buttons as the prefab left them.
        if (isAddedToDeck) //if added to the deck
        {
            this.removeButton.SetActive(true);
            this.isAddedToDeck = true;
            if (isAddedToSideboard)
            {
                this.removeFromSideboardButton.SetActive(true);
                this.addToSideboardButton.SetActive(false);
                this.isAddedToSideboard = true;
            }
            else
            {
                this.addToSideboardButton.SetActive(true);
                this.removeFromSideboardButton.SetActive(false);
                this.isAddedToSideboard = false;
            }
        }
        else
        {
            this.isAddedToDeck = false;
        }
    }

    //sets the texts in the UI elements, NOT cardobject
    public void setCardText()
    {
        // A deck or sideboard row holding three copies shows "3" here; a plain collection row
        // shows nothing.
        if (isAddedToSideboard || isAddedToDeck)
        {
            cardManaCostText.text = count.ToString();
        }
        else
        {
            cardManaCostText.text = string.Empty;
        }
        
        cardNameText.text = card.name;
        cardTypeText.text = card.type;
        // The type is lower-cased before comparing with the enum name, so "Creature" with power 2
        // and toughness 3 shows "2/3"; other types show nothing.
        cardPowerToughnessText.text = card.type.ToLower().Equals(Constants.Card.Type.creature.ToString()) ? card.power + "/" + card.toughness : string.Empty;
    }

    //sets the card NOT the localized language card. keeps color regardless of language!
    public void setCardColor()
    {
        //init the colors to have no colors
        foreach (Image manaImageChild in this.cardColorPanel.GetComponentsInChildren<Image>())
        {
            // Hides every image under the panel, the panel's own Image included, so a row showing
            // fewer symbols than before leaves no stale icons.
            manaImageChild.enabled = false;
        }
        // Offset for colored symbols: with `manaGeneric` "2" and `manaColored` "GU", child 0 is
        // white "2", child 1 green and child 2 blue.
        int imageCount = 0;
        //generic mana cost if it exists
        if (!card.manaGeneric.Equals(string.Empty))
        {
            cardColorPanel.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            cardColorPanel.transform.GetChild(0).GetComponent<Image>().enabled = true;
            cardColorPanel.transform.GetChild(0).Find("Text").GetComponent<Text>().text = card.manaGeneric;
            imageCount = 1;

        }
        //colored mana
        for (int i = 0; i < card.manaColored.Length; i++)
        {
            Color c;
            switch (card.manaColored[i])
            {
                case 'G':
                    {
                        c = Color.green;
                        break;
                    }
                case 'R':
                    {
                        c = Color.red;
                        break;
                    }
                case 'W':
                    {
                        c = Color.white;
                        break;
                    }
                case 'B':
                    {
                        c = Color.black;
                        break;
                    }
                case 'U':
                    {
                        c = Color.blue;
                        break;
                    }
                case 'C':
                    {
                        c = Color.white;
                        // Only 'C' writes text into its child; the other letters keep whatever
                        // text that child already had.
                        cardColorPanel.transform.GetChild(i + imageCount).Find("Text").GetComponent<Text>().text = '◊'.ToString();
                        break;
                    }
                default:
                    {
                        // An unknown letter still takes a slot, but it shows as a clear, invisible
                        // image.
                        c = Color.clear;
                        break;
                    }
            }
            // The panel needs at least `imageCount` plus `manaColored.Length` children, or
            // `GetChild` throws.
            Image manaImage = cardColorPanel.transform.GetChild(i + imageCount).GetComponent<Image>();
            manaImage.enabled = true;
            manaImage.color = c;
        }
    }

    public Card Card
    {
        get
        {
            return card;
        }
    }

    //increases our copy count
    public void bumpCount()
    {
        ++count;
    }

    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }
}
