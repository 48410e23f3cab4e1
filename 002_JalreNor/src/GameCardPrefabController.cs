/*
 * Draws one card in the battle scene from a `GameCard`. On click it asks the current game to play
 * that card, then has the `BattleSceneController` on the stored gameplay object refresh mana, life
 * and lists and clear the card log. `init` must run before any click, because it stores both the
 * card and the gameplay object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCardPrefabController : MonoBehaviour
{
    private GameCard gameCard;
    private GameObject deckBuilderControllerScript;
    private GameObject gamePlayControllerScript;
    public Text cardManaCostText;
    public Text cardNameText;
    public Text cardTypeText;
    public Text cardPowerToughnessText;
    public Text cardDescriptionText;
    public GameObject cardColorPanel;
    public GameObject tapImage;

	// Use this for initialization
	void Start() {
    }
	
	// Update is called once per frame
	void Update() {	
	}

    public void onClick()
    {

        // The card is played first so that the refresh calls below read the state after the play.
        GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().playCard(gameCard);
        gamePlayControllerScript.GetComponent<BattleSceneController>().setManaCostText();
        gamePlayControllerScript.GetComponent<BattleSceneController>().setLifeCountText();
        gamePlayControllerScript.GetComponent<BattleSceneController>().refreshAllLists();
        // Clearing the log text is the last step of every click.
        gamePlayControllerScript.GetComponent<BattleSceneController>().setCardLogText(string.Empty);
    }

    public void init(GameCard gameCard, GameObject gamePlayScript)
    {
        // The tapped marker reflects `isTapped` only as of this `init` call; this class never
        // updates it afterwards.
        tapImage.SetActive(gameCard.isTapped);
        gameObject.name = gameCard.card.name;
        this.gamePlayControllerScript = gamePlayScript;

        this.gameCard = gameCard;
        setCardText();
        setCardColor();
    }

    //sets the texts in the UI elements, NOT cardobject
    public void setCardText()
    {
        cardNameText.text = gameCard.card.name;
        cardTypeText.text = gameCard.card.type;
        cardPowerToughnessText.text = gameCard.card.type.ToLower().Equals(Constants.Card.Type.creature.ToString()) ? gameCard.card.power + "/" + gameCard.card.toughness : string.Empty;
    }

    //sets the card NOT the localized language card. keeps color regardless of language!
    public void setCardColor()
    {
        // Child 0 holds the generic cost; colored symbols start at child `imageCount`, e.g.
        // generic "1" with "RR" colors children 1 and 2 red.
        int imageCount = 0;
        if (!gameCard.card.manaGeneric.Equals(string.Empty))
        {
            cardColorPanel.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            cardColorPanel.transform.GetChild(0).Find("Text").GetComponent<Text>().text = gameCard.card.manaGeneric;
            imageCount = 1;
        }

        for (int i = 0; i < gameCard.card.manaColored.Length; i++)
        {
            Color c;
            switch (gameCard.card.manaColored[i])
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
                        cardColorPanel.transform.GetChild(i + imageCount).Find("Text").GetComponent<Text>().text = '◊'.ToString();
                        break;
                    }
                default:
                    {
                        c = Color.clear;
                        break;
                    }
            }
            // Only the color changes here: images are never enabled or disabled, and old text
            // stays on children that are not 'C'.
            cardColorPanel.transform.GetChild(i + imageCount).GetComponent<Image>().color = c;
        }
    }

    public GameCard GameCard
    {
        get
        {
            return this.gameCard;
        }
    }
}
