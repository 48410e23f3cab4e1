/*
 * Runs a deck-building screen with two panels. One is a paged, filterable list of every card
 * loaded from a CSV resource. The other is a deck panel that groups cards under one header per
 * card type. Start runs init, which resets the filters, opens or creates the current deck and
 * builds the headers, and then loads the card list. Filter toggles, the search box and scrolling
 * to the bottom all go through toggleCoroutine, which narrows or rebuilds filteredCardList and
 * hands it to loadMore for paging. addToDeck and removeFromDeck keep deckCards,
 * totalDeckCardCount, the header counts and currentDeck in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;

public class GamePlayController : MonoBehaviour, IDeckEditor {
    public GameObject cardPrefab;
    public GameObject cardListContainer;
    public Text cardCount;
    public GameObject deckContainer;
    public Text deckCardCount;
    public InputField deckNameText;
    public Text deckNamePlaceholderText;
    public GameObject clearTextButton;
    public GameObject menuContainerPanel;
    public GameObject menuButton;
    /// <summary>
    /// One card-list object per card name, created the first time that card is shown. Later filters
    /// and pages reactivate the cached object instead of instantiating it again.
    /// </summary>
    private Dictionary<string, GameObject> allCardGOs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Deck-panel rows keyed by card name, with "SB" appended for sideboard copies, so one card can
    /// have both a main row and a sideboard row. The number of keys sets the deck container's
    /// height in addToDeck and removeFromDeck.
    /// </summary>
    private Dictionary<string, GameObject> deckCards = new Dictionary<string, GameObject>();
    public GameObject cardListHeaderPrefab;
    /// <summary>
    /// Created by initDeckTypeHeaders. getIndex reads their sibling positions so that each deck row
    /// is inserted directly under its type's header.
    /// </summary>
    private GameObject landCardListHeader, creatureCardListHeader, artifactCardListHeader, enchantmentCardListHeader, instantCardListHeader, planeswalkerCardListHeader, sorceryCardListHeader, sideboardHeader;
    /// <summary>
    /// An empty string means that no filter of that kind is set. Toggle values come from each
    /// toggle's hidden label, and textSearchFilter comes from the search box.
    /// </summary>
    private string numberFilter, colorFilter, typeFilter, textSearchFilter;
    /// <summary>
    /// completeCardList holds every card from the CSV. filteredCardList holds the current filter
    /// result, which the narrowing filters replace with a subset of itself.
    /// </summary>
    private List<Card> completeCardList, filteredCardList;
    /// <summary>
    /// cardListIndex is the position in the filtered list where the next page starts. It grows by
    /// one page per loadMore call and goes back to 0 on every filter except loadMore.
    /// </summary>
    private int totalDeckCardCount, cardListIndex;
    private Deck currentDeck;
    /// <summary>
    /// Set when the scroll view reaches the bottom and cleared at the end of toggleCoroutine, so
    /// further scroll events don't queue another page while one is loading.
    /// </summary>
    private bool isLoadingMore;

    void Awake() {
        
    }

	// Use this for initialization
	void Start () {
        // init runs first because it resets cardListIndex to 0, which the first loadMore reads,
        // and because it sets up the headers and the deck.
        init();
        initCardList();
    }

    private void initCardList() {
        TextAsset textAsset = Resources.Load<TextAsset>("Cards/CardsCSV");
        // If this returns null, the list stays empty and no card objects are created.
        List<Card> allCards = Card.loadAllCardsFromCSVSorted(textAsset.text);
        if (allCards != null) {
            this.completeCardList = allCards;
            // Both fields start out pointing at the same list. The filters build new lists with
            // FindAll, so completeCardList itself is never narrowed.
            this.filteredCardList = completeCardList;
            // isNewList destroys any children already in the container before page one is shown.
            loadMore(completeCardList, true);
        }        
    }

    private void init()
    {
        this.numberFilter = string.Empty;
        this.colorFilter = string.Empty;
        this.typeFilter = string.Empty;
        this.textSearchFilter = string.Empty;
        // Paging starts from the first card of the list.
        this.cardListIndex = 0;
        // Leaves the scroll guard open so the first scroll to the bottom can load a page.
        this.isLoadingMore = false;

        // Set up the current deck, default to creating a new deck
        if (GameStateManagerFactory.instance.getGameData().currentDeckId.Equals(string.Empty))
        {
            // A new deck gets its id from the current time, twelve digits with two per field.
            GameStateManagerFactory.instance.getGameData().currentDeckId = DateTime.Now.ToString("yyMMddHHmmss");
        } else
        {
            // Close the card panel
            this.gameObject.GetComponent<Animator>().SetTrigger("defaultClose");
        }

        // Headers must exist before populateDeck, because populateDeck places each row at
        // getIndex, and getIndex depends on the headers' sibling indices.
        initDeckTypeHeaders();

        // Add the deck to the deck box if it doesn't exist. Else, populate current deck
        if (!GameStateManagerFactory.instance.getGameData().deckList.ContainsKey(GameStateManagerFactory.instance.getGameData().currentDeckId))
        {            
            // The new deck is registered under the current id and saved straight away, so it
            // persists even before any card is added.
            currentDeck = new Deck(GameStateManagerFactory.instance.getGameData().currentDeckId);
            GameStateManagerFactory.instance.getGameData().deckList.Add(GameStateManagerFactory.instance.getGameData().currentDeckId, currentDeck);
            GameStateManagerFactory.instance.saveGameState();
        } else
        {
            // An existing deck is read back and its rows are rebuilt from the stored card lists.
            currentDeck = GameStateManagerFactory.instance.getGameData().deckList[GameStateManagerFactory.instance.getGameData().currentDeckId];
            populateDeck(currentDeck);
        }

        // The placeholder shows the deck name. onDeckNameSelect copies it into the input field
        // when the user starts editing.
        this.deckNamePlaceholderText.text = currentDeck.deckName;
    }

    void Update () {
		
	}

    public void toggleNumber(GameObject numberToggleButton) {
        numberFilter = getToggleValue(numberToggleButton);
        // Unticking a toggle yields an empty value, which maps to clear. clear rebuilds from the
        // full list, because the other filter types can only narrow the current result.
        StartCoroutine(toggleCoroutine(numberFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.number));
    }

    /// <summary>
    /// Follows the same pattern as toggleNumber: turning a color off triggers clear, which
    /// reapplies the filters that are still set.
    /// </summary>
    public void toggleColor(GameObject colorToggleButton) {
        colorFilter = getToggleValue(colorToggleButton);
        StartCoroutine(toggleCoroutine(colorFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.color));
    }

    public void toggleType(GameObject typeToggleButton) {
        typeFilter = getToggleValue(typeToggleButton);
        // Follows the same pattern as toggleNumber, with the card type as the filter value.
        StartCoroutine(toggleCoroutine(typeFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.type));
    }

    public void onTextSearchEdit(GameObject textSearchBox) {
        
    }

    /// <summary>
    /// Hides the clear button, focuses the search box, empties it and rebuilds the list from the
    /// full catalog with the other filters still applied.
    /// </summary>
    public void onTextSearchClear(GameObject textSearchBox) {
        this.clearTextButton.SetActive(false);
        textSearchBox.GetComponent<InputField>().Select();
        // A chained assignment that empties both the input field and the stored search filter.
        this.textSearchFilter = textSearchBox.GetComponent<InputField>().text = string.Empty;

        StartCoroutine(toggleCoroutine(Constants.FilterType.clear));
    }

    public void onTextSearch(GameObject textSearchBox) {

        // The clear button is only switched on here; it is hidden again in onTextSearchClear.
        if (!textSearchBox.GetComponent<InputField>().text.Equals(String.Empty)) {
            this.clearTextButton.SetActive(true);
        }
        this.textSearchFilter = textSearchBox.GetComponent<InputField>().text;
        // An empty search is treated as clear, so the other filters are reapplied to the full
        // list.
        StartCoroutine(toggleCoroutine(textSearchFilter.Equals(String.Empty) ? Constants.FilterType.clear : Constants.FilterType.text));
    }

    /// <summary>
    /// Shows a loading dialog, yields one frame so the dialog can appear before the synchronous
    /// filtering runs, then filters and pages the list. It yields another frame before closing the
    /// dialog and releasing the scroll guard.
    /// </summary>
    private IEnumerator toggleCoroutine(Constants.FilterType filterType) {
        GameObject loadingDialog = GCSceneManager.initDialogFromResources("LoadingPanel", true);
        yield return null;
        {
            List<Card> newCardList = filterCardList(filterType);
            // Only loadMore appends the next page to what is already shown. Every other filter type
            // hides the current items before showing page one.
            bool loadMore = filterType.Equals(Constants.FilterType.loadMore) ? true : false;
            // isNewList is false here, so existing card objects are kept, either hidden or left
            // visible, and reused through allCardGOs.
            this.loadMore(newCardList, false, loadMore);
        }
        yield return null;

        // Only closes the dialog if initDialogFromResources returned one.
        if (loadingDialog != null) {
            loadingDialog.GetComponent<DialogManager>().destroyButtonClicked();
        }
        // Reopens the scroll guard, so that reaching the bottom can load the next page.
        this.isLoadingMore = false;
    }

    /// <summary>
    /// Returns the toggle's hidden label text when the toggle is on, otherwise an empty string.
    /// Callers treat the empty string as a request to clear.
    /// </summary>
    private string getToggleValue(GameObject toggleButton) {
        if (toggleButton.GetComponent<Toggle>().isOn) {
            return toggleButton.transform.Find("LabelHidden").GetComponent<Text>().text;
        }
        return string.Empty;
    }

    public void onScrollValueChanged(ScrollRect scrollRect) {
        // A normalized position near 0 means the view is scrolled to the bottom, because 1 is the
        // top.
        if (scrollRect.verticalNormalizedPosition < 0.01f && !this.isLoadingMore) {
            this.isLoadingMore = true;
            // Only starts a page load while the next page's start index has not passed the end of
            // the filtered list.
            if (this.cardListIndex <= this.filteredCardList.Count) {
                StartCoroutine(toggleCoroutine(Constants.FilterType.loadMore));
            }            
        }
    }

    private List<Card> filterCardList(Constants.FilterType filterType) {
        // Stays 0 when the number filter is empty or not numeric, because int.TryParse writes 0 on
        // failure.
        int manaCount = 0;
        switch (filterType) {
            case Constants.FilterType.color:
                this.cardListIndex = 0;
                // color, number, type and text filter the current filteredCardList, so each one
                // narrows the previous result. Each also resets paging to the first page.
                this.filteredCardList = filteredCardList.FindAll(card => card.manaColored.ToLower().Contains(colorFilter.ToLower()));
                break;
            case Constants.FilterType.number:
                this.cardListIndex = 0;
                int.TryParse(this.numberFilter, out manaCount);
                // A card passes when its converted cost equals manaCount. When manaCount equals
                // maxManaCountFilter, any cost at or above that value also passes, so the top
                // number button means "this many or more".
                this.filteredCardList = filteredCardList.FindAll(card => (manaCount.Equals(Constants.UI.maxManaCountFilter) && card.convertedManaCost() >= Constants.UI.maxManaCountFilter ) || card.convertedManaCost().Equals(manaCount));
                break;
            case Constants.FilterType.type:
                this.cardListIndex = 0;
                this.filteredCardList = filteredCardList.FindAll(card => card.type.ToLower().Contains(typeFilter.ToLower()));
                break;
            case Constants.FilterType.text:
                this.cardListIndex = 0;
                // Only the search term is lowercased; the result of allCardText is compared as it
                // is returned.
                this.filteredCardList = filteredCardList.FindAll(card => card.allCardText().Contains(textSearchFilter.ToLower()));
                break;
            case Constants.FilterType.clear:
                this.cardListIndex = 0;
                // Reparsed here because clear can run after the number filter has been emptied, in
                // which case manaCount stays 0 and the cost test is skipped.
                int.TryParse(this.numberFilter, out manaCount);
                // clear rebuilds from completeCardList with every filter that is still set; empty
                // string filters match everything. The ternary skips the cost test when no number
                // is set, or when the number is 5 and the cost is 5 or more. For example, with
                // "5", cost 7 passes, cost 3 fails against 5, and cost 5 passes through the
                // equality test.
                this.filteredCardList = completeCardList.FindAll(card => card.manaColored.ToLower().Contains(colorFilter.ToLower()) && card.type.ToLower().Contains(typeFilter.ToLower()) && card.allCardText().Contains(textSearchFilter.ToLower()) && ((!numberFilter.Equals(string.Empty) && (!manaCount.Equals(Constants.UI.maxManaCountFilter) || card.convertedManaCost() < Constants.UI.maxManaCountFilter)) ? card.convertedManaCost().Equals(manaCount) : true));
                break;
            // loadMore leaves filteredCardList and cardListIndex as they are, so loadMore continues
            // from the current page.
            case Constants.FilterType.loadMore:
                // load more cards to card list
                break;
        }
        // Returns the field itself, so loadMore pages over the same list that later loadMore calls
        // will continue through.
        return filteredCardList;
    }

    /// <summary>
    /// Has three modes. isNewList destroys every child. isLoadMore keeps the visible cards and
    /// appends the next page. Otherwise it hides every child and shows the page that starts at
    /// cardListIndex. It then resizes the container, sets the scroll position and shows the number
    /// of matches.
    /// </summary>
    public void loadMore(List<Card> cardList, bool isNewList = false, bool isLoadMore = false) {
        if (isNewList) {
            foreach (Transform child in this.cardListContainer.transform) {
                Destroy(child.gameObject);
            }
        } else if (!isLoadMore) {
            foreach (Transform child in this.cardListContainer.transform) {
                child.gameObject.SetActive(false);
            }
        }

        // Once cardListIndex is past the end of the list, no cards are shown and the index stops
        // growing.
        if (this.cardListIndex <= cardList.Count) {
            // With 45 cards and a page size of 20, the calls show cards 0–19, then 20–39, then
            // 40–44, and cardListIndex goes 20, 40, 60.
            for (int i = this.cardListIndex; i < this.cardListIndex + Constants.UI.loadCardsCount && i < cardList.Count; i++) {
                // The lookup is by card name, so cards that share a name also share one object.
                if (this.allCardGOs.ContainsKey(cardList[i].name)) {
                    this.allCardGOs[cardList[i].name].SetActive(true);
                } else {
                    GameObject cardInstance = Instantiate(this.cardPrefab);
                    cardInstance.transform.SetParent(this.cardListContainer.transform);
                    cardInstance.GetComponent<CardPrefabController>().init(cardList[i], this.gameObject, false, false);
                    // Registering the new object here lets later filters and pages reactivate it
                    // instead of creating another.
                    allCardGOs.Add(cardList[i].name, cardInstance);
                }
            }
            // The index moves forward by a full page even when the last page is short, so it can
            // exceed the list size. The height calculation below caps it with Mathf.Min.
            this.cardListIndex += Constants.UI.loadCardsCount;
        }

        Vector2 originalCardListSize = this.cardListContainer.GetComponent<RectTransform>().sizeDelta;
        // Height is screen height times the per-row fraction times the number of cards shown,
        // capped at the list size.
        this.cardListContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * (Mathf.Min(this.cardListIndex, cardList.Count)));

        // Adjust scroll rect to same position
        // (positions are saved from bottom -> 1 -> (top) -> 0)
        float currentVertical = 1;
        if (this.cardListIndex <= cardList.Count) {
            // With a page size of 20 and cardListIndex at 40, (40-20)/40 = 0.5, so the view is set
            // to 0.5, halfway between the old rows and the new ones. After the first page, 0/20
            // gives 1, the top. When the index has passed the end, this line is skipped and the
            // view goes to 0, the bottom.
            currentVertical = (cardListIndex - Constants.UI.loadCardsCount) / (float)(cardListIndex);
        }

        this.cardListContainer.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1-currentVertical;
        // Shows the total number of matching cards, not just the number on screen.
        this.cardCount.text = cardList.Count.ToString();
    }

    /// <summary>
    /// Shows a whole list at once without paging. A new list destroys the existing children and
    /// creates one object per card. Otherwise every child is hidden and each card's cached object
    /// is reactivated, which requires every card to already be in allCardGOs, or the indexer
    /// throws.
    /// </summary>
    private void populateCardList(List<Card> cardList, bool isNewList = false) {
        // If new list, then destroy items
        if (isNewList) {
            foreach (Transform child in this.cardListContainer.transform) {
                Destroy(child.gameObject);                
            }            

            foreach (Card card in cardList) {
                GameObject cardInstance = Instantiate(this.cardPrefab);                
                cardInstance.transform.SetParent(this.cardListContainer.transform);
                cardInstance.GetComponent<CardPrefabController>().init(card, this.gameObject, false, false);

                // Card names must be unique within cardList and not already in the cache, because
                // Dictionary.Add throws on a duplicate key.
                this.allCardGOs.Add(card.name, cardInstance);
            }
        } else {

            // Close every card
            foreach (Transform child in this.cardListContainer.transform) {
                child.gameObject.SetActive(false);
            }

            foreach (Card card in cardList) {
                this.allCardGOs[card.name].SetActive(true);
            }
        }
        Vector2 originalCardListSize = this.cardListContainer.GetComponent<RectTransform>().sizeDelta;
        // Sizes the container for every card in the list, since nothing here is paged.
        this.cardListContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * cardList.Count);
        this.cardCount.text = cardList.Count.ToString();
    }    

    /// <summary>
    /// Rebuilds the deck panel from the deck's per-type card dictionaries. It creates one row per
    /// card per type with the stored count, places it under the type header and adds the counts
    /// into the deck total and the header count.
    /// </summary>
    private void populateDeck(Deck deck) {
        this.totalDeckCardCount = 0;
        string prefabName = string.Empty;
        Dictionary<string, Dictionary<string, DeckCard>> deckCardList = deck.getAllCardLists();
        foreach (string cardType in deckCardList.Keys) {
            Dictionary<string, DeckCard> cardList = deckCardList[cardType];
            int index = getIndex(cardType);
            int typeCount = 0;
            foreach (DeckCard deckCard in cardList.Values) {
                prefabName = deckCard.card.name;
                // Sideboard rows get the "SB" suffix so their keys match the ones addToDeck and
                // removeFromDeck build.
                if (cardType.Equals(Constants.Card.Type.sideboard.ToString())) {
                    prefabName += "SB";
                }
                // Keys that are already present are skipped, and their counts are not added to the
                // totals.
                if (!deckCards.ContainsKey(prefabName)) {
                    GameObject cardInstance = Instantiate(this.cardPrefab);
                    cardInstance.name = prefabName;     
                    cardInstance.transform.SetParent(this.deckContainer.transform);
                    // Each row goes in right after the header and pushes earlier rows of that type
                    // down, so within a type the rows appear in reverse order of iteration.
                    cardInstance.transform.SetSiblingIndex(index);
                    if (cardType.Equals(Constants.Card.Type.sideboard.ToString())) {
                        // The last argument marks the row as a sideboard row.
                        cardInstance.GetComponent<CardPrefabController>().init(deckCard.card, this.gameObject, true, true);
                    } else {
                        cardInstance.GetComponent<CardPrefabController>().init(deckCard.card, this.gameObject, true, false);
                    }
                    // The stored count is set first, then setCardText refreshes the row's label to
                    // show it.
                    cardInstance.GetComponent<CardPrefabController>().Count = deckCard.cardCount;
                    cardInstance.GetComponent<CardPrefabController>().setCardText();
                    deckCards.Add(prefabName, cardInstance);

                    this.totalDeckCardCount += deckCard.cardCount;
                    typeCount += deckCard.cardCount;
                }
            }

            // Overwrites the header's count with this type's total, rather than adding to it.
            setTypeCount(cardType, typeCount);
        }
        Vector2 originalCardListSize = this.deckContainer.GetComponent<RectTransform>().sizeDelta;
        // Height allows for one row per deck element plus one row per type header.
        this.deckContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * (deck.totalElementCount() + Constants.UI.deckCardTypeHeaders));
        this.deckCardCount.text = this.totalDeckCardCount.ToString();
    }

    /// <summary>
    /// cardGO is the card object the user picked, and its name is the key. The first copy clones it
    /// into the deck panel under its header; later copies increase the existing row's count. The
    /// method then resizes the panel, scrolls to main-deck rows, records the card in currentDeck
    /// and increments the header count.
    /// </summary>
    public void addToDeck(GameObject cardGO, bool addToDeck = true, bool addToSideboard = false) {
        string prefabName = cardGO.name;
        if (addToSideboard) {
            prefabName += "SB";
        }
        if (!this.deckCards.ContainsKey(prefabName)) {
            GameObject cardInstance = Instantiate(cardGO);
            cardInstance.transform.SetParent(this.deckContainer.transform);

            if (addToSideboard) {
                cardInstance.name = prefabName;                
                cardInstance.transform.SetSiblingIndex(getIndex(Constants.Card.Type.sideboard.ToString()));
                cardInstance.GetComponent<CardPrefabController>().init(cardGO.GetComponent<CardPrefabController>().Card, this.gameObject, true, true);
            } else {
                // A main-deck row goes directly under the header for the card's own type string.
                cardInstance.transform.SetSiblingIndex(getIndex(cardGO.GetComponent<CardPrefabController>().Card.type));
                cardInstance.GetComponent<CardPrefabController>().init(cardGO.GetComponent<CardPrefabController>().Card, this.gameObject, true, false);
            }

            this.deckCards.Add(prefabName, cardInstance);
            // A new row counts as one copy toward the deck total.
            this.totalDeckCardCount++;
        } else {
            // An existing row: its count goes up by one and its label is refreshed.
            this.deckCards[prefabName].GetComponent<CardPrefabController>().bumpCount();
            this.deckCards[prefabName].GetComponent<CardPrefabController>().setCardText();
            this.totalDeckCardCount++;
        }
        Vector2 originalCardListSize = this.deckContainer.GetComponent<RectTransform>().sizeDelta;
        // Height is the number of distinct rows plus the header rows, not the number of cards.
        this.deckContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * (this.deckCards.Keys.Count + Constants.UI.deckCardTypeHeaders));

        // Only adds to the main deck with addToDeck true move the scroll view.
        if (!addToSideboard && addToDeck) {
            // Adjust scroll rect to same position
            // (positions are saved from bottom -> 1 -> (top) -> 0)
            float currentVertical = (float)this.deckCards[prefabName].transform.GetSiblingIndex() / this.deckContainer.transform.childCount;
            this.deckContainer.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1-currentVertical;
        }

        // Add card to current deck
        if (addToSideboard) {
            currentDeck.addCardToDeck(cardGO.GetComponent<CardPrefabController>().Card, true);
            // bumpTypeCount parses the header's current count text and adds 1 to it.
            bumpTypeCount(Constants.Card.Type.sideboard.ToString(), 1);
        }
        else {
            currentDeck.addCardToDeck(cardGO.GetComponent<CardPrefabController>().Card, false);
            bumpTypeCount(cardGO.GetComponent<CardPrefabController>().Card.type, 1);
        }

        this.deckCardCount.text = this.totalDeckCardCount.ToString();
    }   

    /// <summary>
    /// Lowers the row's count, the deck total and the header count, and removes the row once its
    /// count reaches zero. A row must exist under the built key, or the dictionary indexer throws.
    /// </summary>
    public void removeFromDeck(GameObject cardGO, bool removeFromSideboard = false) {
        string prefabName = cardGO.name;
        if (removeFromSideboard) {
            prefabName += "SB";
        }
        this.deckCards[prefabName].GetComponent<CardPrefabController>().Count -= 1;
        this.deckCards[prefabName].GetComponent<CardPrefabController>().setCardText();
        this.totalDeckCardCount--;
        if (this.deckCards[prefabName].GetComponent<CardPrefabController>().Count == 0) {
            this.deckCards.Remove(prefabName);
            // The key is removed first. Unity destroys the object at the end of the frame, so
            // cardGO can still be read below to find its Card.
            Destroy(cardGO);
        }
        Vector2 originalCardListSize = this.deckContainer.GetComponent<RectTransform>().sizeDelta;
        // Same sizing rule as addToDeck: distinct rows plus the header rows.
        this.deckContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * (this.deckCards.Keys.Count + Constants.UI.deckCardTypeHeaders));

        // Remove card from current deck
        if (removeFromSideboard) {
            currentDeck.removeCardFromDeck(cardGO.GetComponent<CardPrefabController>().Card, true);
            // Passing -1 makes bumpTypeCount decrement the header count.
            bumpTypeCount(Constants.Card.Type.sideboard.ToString(), -1);
        } else {
            currentDeck.removeCardFromDeck(cardGO.GetComponent<CardPrefabController>().Card, false);
            bumpTypeCount(cardGO.GetComponent<CardPrefabController>().Card.type, -1);            
        }

        this.deckCardCount.text = this.totalDeckCardCount.ToString();
    }

    public void onCollapseClick() {
        // The Animator trigger plays the collapse transition on this object.
        this.gameObject.GetComponent<Animator>().SetTrigger("collapse");
    }

    public void onExpandClick() {
        // The Animator trigger plays the expand transition on this object.
        this.gameObject.GetComponent<Animator>().SetTrigger("expand");
    }

    // Set the input field text to the placeholder text and set it
    public void onDeckNameSelect() {
        // Closes the menu before focusing the name field.
        onMenuCloseClick();
        this.deckNameText.Select();
        this.deckNameText.text = this.deckNamePlaceholderText.text;
    }

    public void onDeckNameEdit() {
        // Updates the placeholder and the deck name, then stores the deck through
        // saveDeckToGameState.
        this.deckNamePlaceholderText.text = this.deckNameText.text;
        this.currentDeck.deckName = this.deckNameText.text;
        this.currentDeck.saveDeckToGameState();
    }

    #region INITIALIZATION METHODS
    /// <summary>
    /// Parses the type string case-insensitively; Enum.Parse throws for names that aren't in the
    /// enum. Returns the header's sibling index plus one so a row lands directly under its header,
    /// or 0 when no header matched.
    /// </summary>
    private int getIndex(string cardType) {
        Transform typeCardListHeader = null;
        switch ((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)) {
            case Constants.Card.Type.land:
                typeCardListHeader = this.landCardListHeader.transform;
                break;
            case Constants.Card.Type.creature:
                typeCardListHeader = this.creatureCardListHeader.transform;
                break;
            case Constants.Card.Type.artifact:
                typeCardListHeader = this.artifactCardListHeader.transform;
                break;
            case Constants.Card.Type.enchantment:
                typeCardListHeader = this.enchantmentCardListHeader.transform;
                break;
            case Constants.Card.Type.instant:
                typeCardListHeader = this.instantCardListHeader.transform;
                break;
            case Constants.Card.Type.planeswalker:
                typeCardListHeader = this.planeswalkerCardListHeader.transform;
                break;
            case Constants.Card.Type.sorcery:
                typeCardListHeader = this.sorceryCardListHeader.transform;
                break;
            case Constants.Card.Type.sideboard:
                typeCardListHeader = this.sideboardHeader.transform;
                break;
        }
        if (typeCardListHeader != null) {
            return typeCardListHeader.GetSiblingIndex() + 1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Uses the same type-to-header lookup as getIndex, then overwrites that header's count text
    /// with count.
    /// </summary>
    private void setTypeCount(string cardType, int count) {
        Text cardCountText = null;
        switch ((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)) {
            case Constants.Card.Type.land:
                cardCountText = this.landCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.creature:
                cardCountText = this.creatureCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.artifact:
                cardCountText = this.artifactCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.enchantment:
                cardCountText = this.enchantmentCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.instant:
                cardCountText = this.instantCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.planeswalker:
                cardCountText = this.planeswalkerCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.sorcery:
                cardCountText = this.sorceryCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.sideboard:
                cardCountText = this.sideboardHeader.transform.Find("CountText").GetComponent<Text>();
                break;           
        }

        if (cardCountText != null) {
            cardCountText.text = count.ToString();
        }
}

    /// <summary>
    /// Reads the header's count text as an integer and adds amount. It relies on the text always
    /// holding an integer, which initHeader starts at "0".
    /// </summary>
    private void bumpTypeCount(string cardType, int amount = 1) {
        Text cardCountText = null;
        switch ((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)) {
            case Constants.Card.Type.land:
                cardCountText = this.landCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.creature:
                cardCountText = this.creatureCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.artifact:
                cardCountText = this.artifactCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.enchantment:
                cardCountText = this.enchantmentCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.instant:
                cardCountText = this.instantCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.planeswalker:
                cardCountText = this.planeswalkerCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.sorcery:
                cardCountText = this.sorceryCardListHeader.transform.Find("CountText").GetComponent<Text>();
                break;
            case Constants.Card.Type.sideboard:
                cardCountText = this.sideboardHeader.transform.Find("CountText").GetComponent<Text>();
                break;           
        }

        if (cardCountText != null) {
            int count = Int32.Parse(cardCountText.text) + amount;
            cardCountText.text = count.ToString();
        }
    }

    /// <summary>
    /// Clones the header prefab into the deck container as its last child, names it, sets its type
    /// label and starts its count at "0". The out parameter writes straight to the given header
    /// field.
    /// </summary>
    private void initHeader(out GameObject target, GameObject source, string name) {
        target = Instantiate(source);
        target.name = name;
        target.transform.SetParent(this.deckContainer.transform);
        target.transform.Find("TypeText").GetComponent<Text>().text = name;
        target.transform.Find("CountText").GetComponent<Text>().text = "0";
    }

    /// <summary>
    /// The eight headers are appended in this order, so they stay in this order as rows are
    /// inserted between them.
    /// </summary>
    private void initDeckTypeHeaders() {
        // Initialize the card lists with their headers
        initHeader(out this.landCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.land.ToString().ToUpper());
        initHeader(out this.creatureCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.creature.ToString().ToUpper());
        initHeader(out this.artifactCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.artifact.ToString().ToUpper());
        initHeader(out this.enchantmentCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.enchantment.ToString().ToUpper());
        initHeader(out this.instantCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.instant.ToString().ToUpper());
        initHeader(out this.planeswalkerCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.planeswalker.ToString().ToUpper());
        initHeader(out this.sorceryCardListHeader, this.cardListHeaderPrefab, Constants.Card.Type.sorcery.ToString().ToUpper());
        initHeader(out this.sideboardHeader, this.cardListHeaderPrefab, Constants.Card.Type.sideboard.ToString().ToUpper());

        // Resize the container
        Vector2 originalCardListSize = this.deckContainer.GetComponent<RectTransform>().sizeDelta;
        // At this point the container only holds the header rows.
        this.deckContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalCardListSize.x, Screen.height * Constants.UI.rowHeightScreenPercentage * Constants.UI.deckCardTypeHeaders);
    }
    #endregion

    /// <summary>
    /// Places the menu panel half its rect width to the left of, and half its rect height below,
    /// the menu button's position, then shows it.
    /// </summary>
    public void onMenuOpenClick() {
        // Move it next to the button
        Rect rect = menuContainerPanel.transform.Find("MenuPanel").GetComponent<RectTransform>().rect;
        Vector3 menuButtonPosition = menuButton.transform.position;
        menuContainerPanel.transform.Find("MenuPanel").position = new Vector3(menuButtonPosition.x - rect.width / 2, menuButtonPosition.y - rect.height / 2, menuButtonPosition.z);

        this.menuContainerPanel.SetActive(true);
    }

    public void onMenuCloseClick() {
        // Also called by onDeckNameSelect so the menu closes when the name field is focused.
        this.menuContainerPanel.SetActive(false);
    }
}
