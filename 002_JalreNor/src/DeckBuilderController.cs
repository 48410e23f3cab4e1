/*
 * Runs a Unity deck-building screen. It loads a card catalogue from a CSV resource, shows a
 * filtered card search list in pages, and keeps a panel of deck items in step with a Deck model
 * that is saved to the DeckBox singleton under the static DeckId. Static fields set before the
 * scene loads decide, in Start and init, whether a file is imported or a stored deck is reopened.
 * Edits go from the UI through addToDeck and removeFromDeck into currentDeck, populateDeck
 * rebuilds the panel from the model, and importAdd parses pasted text into the model. Coroutines
 * run filtering, scoring by simulated games and an iterative optimiser that rewrites and saves the
 * deck, while OrientationChange switches panel anchors between portrait and landscape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using JalreNor;
using UnityEngine.Events;

public class DeckBuilderController : MonoBehaviour, IDeckEditor {

	/// <summary>
	/// Read once in Start. When true, the card search starts collapsed and the import panel opens.
	/// Start sets it back to false, so a later load of the scene does not repeat the import.
	/// </summary>
	public static bool ImportOnStart = false;
	/// <summary>
	/// File that Start reads when ImportOnStart is set. Its name without extension becomes the deck
	/// name, and Start resets it to null after the import.
	/// </summary>
	public static string ImportPath = null;
	/// <summary>
	/// Key of the deck in DeckBox. It is static, so it survives the scene reload that createNewDeck
	/// starts. init replaces an empty value with Default or a timestamp, and onDeckNameEdit
	/// replaces it with the id that RenameDeck returns.
	/// </summary>
	public static string DeckId = string.Empty;

	#region STATS
	/// <summary>
	/// These text fields are written by runScore and updateScoreText with speed, cache size, score,
	/// damage and color-screw figures.
	/// </summary>
	public Text optSpeed;
	public Text optCacheSize;
	public Text optDeckScore;
	public Text optDamage2Player;
	public Text optColorScrew;
	/// <summary>
	/// Shows the mana curve text of the best deck found in each runThink pass.
	/// </summary>
	public Text manaCurve;
	#endregion

	#region CARD_UI
	/// <summary>
	/// Prefab used for both search-list items and deck items. Each copy is set up through its
	/// CardPrefabController init, with extra flags for deck and sideboard use.
	/// </summary>
	public GameObject cardPrefab;
	public GameObject cardListContainer;
	/// <summary>
	/// Shows the size of the whole filtered list, not just the pages loaded so far.
	/// </summary>
	public Text cardCount;
	/// <summary>
	/// Parent of the type header rows, the mainboard items and a child named SIDEBOARD.
	/// populateDeck places each item by sibling index relative to these headers.
	/// </summary>
	public GameObject deckContainer;
	/// <summary>
	/// Shows the mainboard total, a slash, then the total including sideboard copies.
	/// </summary>
	public Text deckCardCount;
	public InputField deckNameText;
	public GameObject clearTextButton;
	public GameObject menuContainerPanel;
	public GameObject importPanel;
	public InputField importTextField;
	/// <summary>
	/// Shown together with the import message panel when an import leaves text the loader did not
	/// take.
	/// </summary>
	public GameObject AddedCardsPanel;
	public Text addedcardsText;
	public GameObject scorePanel;
	/// <summary>
	/// Its own Text shows the score line, and its ColorScrew and DamageToPlayer children show the
	/// other two figures, all set by setScoreLrText.
	/// </summary>
	public GameObject scoreLowerRightGO;

	public GameObject buttonsPanel;

	/// <summary>
	/// Shown just before the optimiser loop in runThink and hidden after each pass that displays a
	/// best deck.
	/// </summary>
	public NoticePanelManager noticePanel;

	public GameObject clipBoardButton;
	public GameObject menuButton;

	public GameObject SettingsPanel;

	public GameObject cardListHeaderPrefab;
	/// <summary>
	/// Header rows that initDeckTypeHeaders creates inside deckContainer. getIndex places cards
	/// just after their header, and setTypeCount and bumpTypeCount edit each header's CountText
	/// child.
	/// </summary>
	private GameObject landCardListHeader;
	private GameObject creatureCardListHeader;
	private GameObject artifactCardListHeader;
	private GameObject enchantmentCardListHeader;
	private GameObject instantCardListHeader;
	private GameObject planeswalkerCardListHeader;
	private GameObject sorceryCardListHeader;
	private GameObject sideboardHeader;

	#endregion

	/// <summary>
	/// Search-list items keyed by card name. They are reused across filters, so a card is
	/// instantiated again only after its item has been destroyed.
	/// </summary>
	private Dictionary<string, GameObject> allCardGOs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Deck panel items keyed by card name, with SB appended for sideboard copies, so one card can
	/// have a mainboard item and a sideboard item at once. resizeDeckContainer sizes the panel from
	/// the number of keys.
	/// </summary>
	private Dictionary<string, GameObject> deckCards = new Dictionary<string, GameObject>();

	/// <summary>
	/// Current filter values, where empty means no filter. They are kept so that the clear and text
	/// filters can reapply all of them to the full list.
	/// </summary>
	private string numberFilter;
	private string colorFilter;
	private string typeFilter;
	private string textSearchFilter;

	/// <summary>
	/// completeCardList is the sorted catalogue. filteredCardList starts as the same list object
	/// and is afterwards replaced by the new list each FindAll in filterCardList returns.
	/// </summary>
	private List<Card> completeCardList;
	private List<Card> filteredCardList;

	/// <summary>
	/// Catalogue keyed by integer card id. It is passed to the deck loader and to the conversions
	/// back to a UI deck, and runThink uses it to build fresh land cards.
	/// </summary>
	private Dictionary<Int32, Card> unsortedCompleteCardList;

	/// <summary>
	/// Count of all mainboard and sideboard copies shown. populateDeck recomputes it from the
	/// model, and addToDeck and removeFromDeck change it by one.
	/// </summary>
	private int totalDeckCardCount;

	public Deck currentDeck;

	/// <summary>
	/// Number of cards of the current filtered list already loaded into the search list. It is also
	/// where the next 20-card page starts.
	/// </summary>
	private int cardListIndex;

	/// <summary>
	/// Set by onScrollValueChanged and cleared only when a toggleCoroutine finishes, so repeated
	/// scroll events do not start overlapping page loads.
	/// </summary>
	private bool isLoadingMore;

	/// <summary>
	/// Keeps onMenuCloseClick from opening a second unsaved-changes dialog while one is still open.
	/// </summary>
	private bool UnsavedChangesWindownIsOpen = false;

	/// <summary>
	/// Heads-up overlay shown while runThink optimises and hidden when it finishes.
	/// </summary>
	public GameObject manaCurveBackgroundImg;
	public Image loadingBarImage;
	public GameObject loadingBar;

	/// <summary>
	/// Used only in the editor, where each OrientationChange flips the layout. 0 means the next
	/// call sets portrait.
	/// </summary>
	private int lastMode = 0;

	/// <summary>
	/// Selects which anchor coordinate ResizePanel changes.
	/// </summary>
	enum Anchor { xmin, xmax, ymin, ymax };

	private void Awake()
	{
		// manipulate various unity engine settings to defaults for all platforms.
		QualitySettings.vSyncCount = 0;
		// 30 is also the rate hideHeadsupDisplay restores after showHeadsupDisplay drops it to 3.
		Application.targetFrameRate = 30;

		// additional UI settings for ios
		if(SystemInfo.deviceType == DeviceType.Handheld && TouchScreenKeyboard.isSupported)
		{
			// iOS native builds don't have keyboard input but the inputfield
			// component will pop up an iOS keyboard IF the scene is active
			// at startup or immediately after. This is a bad state.
			importTextField.interactable = false;
			// GameObject.Find returns only active objects, so this works only while
			// TextSearchPanel is still active at scene start.
			GameObject.Find("TextSearchPanel").SetActive(false);

		}

		if (SystemInfo.deviceType == DeviceType.Handheld || Application.isEditor)
		{
			// setup orientation change listener if supported and required
			Debug.Log("[DeckBuliderController] setting up OrientationChange");
			// Removing the listener before adding it leaves one registration, even when Awake runs
			// more than once against the same InputManager component.
			Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.RemoveListener(OrientationChange);
			Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.AddListener(OrientationChange);
			// The InputManager's debugUpdate delegate also gets the event's Invoke. It is removed
			// first for the same reason, so one debug update causes one orientation change.
			Singleton<InputManager>.Instance.debugUpdate -= Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.Invoke;
			Singleton<InputManager>.Instance.debugUpdate += Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.Invoke;
		}

		// Handheld devices apply the current orientation at once. In the editor, the layout
		// changes only when the event fires.
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			OrientationChange();
		}
	}

	// Use this for initialization
	void Start () {
		Singleton<InputManager>.LoadSingleton();

		// initCardList must run before init, because init may call hideCardSearchOnStart, which
		// reads completeCardList.Count.
		initCardList();
		init();

		// enable tooltip touch support on mobile builds
		JalreNor.TooltipManager ttm = GameObject.FindObjectOfType<JalreNor.TooltipManager>();
		// Tooltips take touch input only on handheld devices and mouse hover elsewhere.
		if (ttm != null)
		{
			if (SystemInfo.deviceType == DeviceType.Handheld)
			{
				ttm.touchSupport = true;
			}
			else
			{
				ttm.touchSupport = false;
			}
		}
		AddedCardsPanel.SetActive(false);
		// The import message panel starts hidden. setImportModeAdd shows it only when an import
		// leaves text the loader did not take.
		importPanel.transform.Find("textLayoutPanel").Find("MessagePanel").gameObject.SetActive(false);

		// This path runs after init has already loaded or created the deck for DeckId.
		if(ImportOnStart)
		{
			hideCardSearchOnStart();
			print ("onimportStart");
			menuContainerPanel.SetActive(true);
			importPanel.SetActive(true);
			ImportOnStart = false;
			if(ImportPath != null)
			{
				// The file name, without its extension, becomes the deck name both in the field
				// and in the model.
				deckNameText.text = Path.GetFileNameWithoutExtension(ImportPath);
				currentDeck.deckName = deckNameText.text;
				// The deck loaded by init is emptied, so the file replaces its cards instead of
				// adding to them.
				currentDeck.clearAllCards();
				// The file is read as ISO-8859-1, where each byte maps to one character. importAdd
				// then parses the text, redraws the deck and saves it.
				importAdd (File.ReadAllText(ImportPath,Encoding.GetEncoding("iso-8859-1")));
				ImportPath = null;
			}
		}
	}

	/// <summary>
	/// Collapses the card search panel through the Animator's defaultClose trigger and swaps the
	/// header buttons so that Expand is the one shown. The list is resized first from the current
	/// cardListIndex and the full catalogue count.
	/// </summary>
	private void hideCardSearchOnStart()
	{
		resizeCardSearchContainer(completeCardList.Count);
		gameObject.GetComponent<Animator>().SetTrigger("defaultClose");
		Transform headerButtonPanel = GameObject.Find("CardListHeaderPanel").transform.Find("HeaderButtonsPanel");
		headerButtonPanel.Find("CollapseButton").gameObject.SetActive(false);
		headerButtonPanel.Find("ExpandButton").gameObject.SetActive(true);
	}

	public void loadTestOverlay()
	{
		Singleton<InputManager>.Instance.testSecenOverlay();
		// The test button is destroyed after one use, so the overlay can be opened once per scene
		// load.
		GameObject.Destroy(GameObject.Find("TestButton"));
	}

	public void PasteFromClipboard()
	{
		importTextField.GetComponent<CopyMenuController>().Paste();
		importTextField.GetComponent<CopyMenuController>().UpdateSelection();
	}

	public void CopyToClipboard(InputField field)
	{
		importTextField.GetComponent<CopyMenuController>().Copy();
	}

	public void ClearImportTextField()
	{
		importTextField.text = string.Empty;
		importTextField.GetComponent<CopyMenuController>().UpdateSelection();
	}

	/// <summary>
	/// Converts the UI deck to an engine deck, turns the mainboard and sideboard into text card
	/// lists, and stores them under DeckId as one string with the sideboard after a newline. A null
	/// currentDeck, as before init runs, saves nothing.
	/// </summary>
	public void SaveCurrentDecktoDeckBox()
	{
		if(currentDeck == null) { return; }

		mtg2.Deck deck = currentDeck.translateUIDeck_To_mtgDeck();
		string mainboard = Singleton<CardLibrary>.Instance.ToCardList(deck.cards);
		string sideboard = Singleton<CardLibrary>.Instance.ToCardList(deck.sideboard);

		// init reads this string back through getDeck and parses it with importAdd, so the saved
		// text must stay readable by the deck loader.
		Singleton<DeckBox>.Instance.SaveDeck(DeckId, mainboard + Environment.NewLine + sideboard);
	}

	public void switchtoHomeScene()
	{
		// Saving before the scene switch keeps every edit, because nothing else saves when the
		// user leaves.
		SaveCurrentDecktoDeckBox();
		
		GCSceneManager.switchSceneStatic("Home");
	}
	/// <summary>
	/// Deletes the stored deck and returns home only on the first dialog button. The second button
	/// closes the dialog and leaves the deck and scene as they are.
	/// </summary>
	public void onDeleteClick()
	{
		if(currentDeck != null)
		{
			GameObject.Find("Canvas").GetComponent<GCSceneManager>().showTwoButtonDialog("Are you sure you want delete this deck?", "Yes", "No",
							(DialogManager response) =>
				{
					if (response.secondBtn) { } 
					else if(response.firstBtn)
					{
						Singleton<DeckBox>.Instance.DeleteDeck(DeckId);
						GCSceneManager.switchSceneStatic("Home");
					}
				}
			);
		}
	}

	/// <summary>
	/// init card lists
	/// </summary>
	private void initCardList(){
		// The CSV text is parsed twice: once into the id-keyed dictionary and once into a sorted
		// list. The sorted list drives the search UI.
		var textAsset = Resources.Load<TextAsset>("Cards/CardsCSV");
		unsortedCompleteCardList = Card.loadAllCardsFromCSV(textAsset.text);
		var loadedCards = Card.loadAllCardsFromCSVSorted(textAsset.text);
		if (loadedCards != null)
		{
			completeCardList = loadedCards;
			filteredCardList = completeCardList;
			// isNewList destroys any existing children before the first page of up to 20 cards is
			// created, and cardListIndex starts at its default of 0.
			loadMore(completeCardList, true);
		}
		else
		{
			// When loading fails, this only logs, and the search list stays empty.
			Debug.Log("Error: CardList was not Loaded from CSV.");
		}
	}

	/// <summary>
	/// Resets the filters, makes sure the game state factory has an instance, picks a DeckId,
	/// creates the type headers, and then either rebuilds the stored deck or creates an empty one
	/// and saves it.
	/// </summary>
	private void init() {
		numberFilter = string.Empty;
		colorFilter = string.Empty;
		typeFilter = string.Empty;
		textSearchFilter = string.Empty;
		isLoadingMore = false;
		
		#region DECK_FACTORY_INIT
		// Without a factory instance, getGameStateManager below could not be reached, so the Unity
		// instance is used.
		if(GameStateManagerFactory.instance == null) {
			GameStateManagerFactory.instance = GameStateManagerUnity.instance;
		}
		#endregion
		// An empty DeckId means a new deck. With no last loaded level it becomes Default,
		// otherwise a twelve-digit yyMMddHHmmss timestamp of the local time. A given DeckId means
		// an existing deck is being reopened, so the card search starts collapsed.
		if (DeckId.Equals(null) || DeckId.Equals(string.Empty))
		{
			if (GameStateManagerFactory.instance.getGameStateManager().getLastLoadedLevel() == null)
			{
				DeckId = "Default";
			}
			else
			{
				// Generated Deckname
				DeckId = System.DateTime.Now.ToString("yyMMddHHmmss");
			}
		}
		else
		{
			hideCardSearchOnStart();
		}

		// The headers must exist before populateDeck runs, because its getIndex and setTypeCount
		// calls read them.
		initDeckTypeHeaders();

		// A stored deck is rebuilt by parsing its saved text with importAdd, which also calls
		// populateDeck and saves. The populateDeck that follows redraws the same model again.
		if (Singleton<DeckBox>.Instance.getDeckNames().Contains(DeckId))
		{
			currentDeck = new Deck(DeckId);
			importAdd(Singleton<DeckBox>.Instance.getDeck(DeckId));
			populateDeck(currentDeck);
		}
		else
		{
			currentDeck = new Deck(DeckId);
			// A new id is saved at once, so DeckBox lists it even before any card is added.
			SaveCurrentDecktoDeckBox();
		}

		deckNameText.text = DeckId;
	}

	#region Card Filter Methodss

	/// <summary>
	/// Each toggle stores the hidden label of a switched-on toggle, or empty when switched off. A
	/// value narrows the current filtered list, while empty reapplies the remaining filters to the
	/// full list.
	/// </summary>
	public void toggleNumber(GameObject numberToggleButton)
	{
		numberFilter = getToggleValue(numberToggleButton);
		StartCoroutine(toggleCoroutine(numberFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.number));
	}

	public void toggleColor(GameObject colorToggleButton)
	{
		colorFilter = getToggleValue(colorToggleButton);
		StartCoroutine(toggleCoroutine(colorFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.color));
	}

	public void toggleType(GameObject typeToggleButton)
	{
		typeFilter = getToggleValue(typeToggleButton);
		StartCoroutine(toggleCoroutine(typeFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.type));
	}

	public void onTextSearchEdit(GameObject textSearchBox) {
		//nothing handled here
	}

	/// <summary>
	/// Hides the clear button, empties the box and the stored search text, then rebuilds the list
	/// from the catalogue with the other filters still applied.
	/// </summary>
	public void onTextSearchClear(GameObject textSearchBox)
	{
		InputField textBox = textSearchBox.GetComponent<InputField>();
		clearTextButton.SetActive(false);
		textBox.Select();
		textSearchFilter = textBox.text = string.Empty;
		StartCoroutine(toggleCoroutine(Constants.FilterType.clear));
	}

	public void onTextSearch(GameObject textSearchBox)
	{
		// The clear button is shown for non-empty text but is not hidden here when the text
		// becomes empty. Only onTextSearchClear hides it.
		if(!textSearchBox.GetComponent<InputField>().text.Equals(string.Empty))
		{
			clearTextButton.SetActive(true);
		}

		textSearchFilter = textSearchBox.GetComponent<InputField>().text;
		StartCoroutine(toggleCoroutine(textSearchFilter.Equals(string.Empty) ? Constants.FilterType.clear : Constants.FilterType.text));
	}

	/// <summary>
	/// Shows a loading dialog and waits one frame so it can be drawn. It then filters and loads a
	/// page, waits again, closes the dialog and releases isLoadingMore.
	/// </summary>
	private IEnumerator toggleCoroutine(Constants.FilterType filterType)
	{
		//create loading dialog
		GameObject loadingDialog = GCSceneManager.initDialogFromResources("LoadingPanel", true);
		
		yield return null;
	
		// This local hides the field of the same name, which filterCardList has already set to the
		// same list.
		List<Card> filteredCardList = filterCardList(filterType);
		
		// loadMore adds the next page to the visible items. Any other filter hides the current
		// items before showing its first page.
		var isLoadMore = filterType.Equals(Constants.FilterType.loadMore) ? true : false;
		//load filtered cards
		loadMore(filteredCardList, false, isLoadMore);

		yield return null;
	
		//destroy loading dialog
		if(loadingDialog != null)
		{
			loadingDialog.GetComponent<DialogManager>().destroyButtonClicked();
		}
	
		isLoadingMore = false;
	}

	/// <summary>
	/// Returns the text of the toggle's LabelHidden child when the toggle is on, and empty
	/// otherwise. That hidden text is the filter value, for example a mana count that
	/// filterCardList parses.
	/// </summary>
	private string getToggleValue(GameObject toggleButton)
	{
		if(toggleButton.GetComponent<Toggle>().isOn)
		{
			return toggleButton.transform.Find("LabelHidden").GetComponent<Text>().text;
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Load cards on ScrollValue Change
	/// </summary>
	/// <param name="scrollRect"></param>
	public void onScrollValueChanged(ScrollRect scrollRect)
	{
		// Fires when the view is within 1% of the bottom, since a ScrollRect's vertical position 0
		// is the bottom. A page is requested only while cards remain past cardListIndex.
		if(scrollRect.verticalNormalizedPosition < 0.01f && isLoadingMore == false)
		{
			isLoadingMore = true;
			if(cardListIndex < filteredCardList.Count)
			{
				StartCoroutine(toggleCoroutine(Constants.FilterType.loadMore));
			}
		}
	}

	#endregion

	/// <summary>
	/// Narrows filteredCardList in place for a single filter, or rebuilds it from completeCardList
	/// for clear and a text search. Each filter except loadMore resets the page index. loadMore
	/// returns the current list unchanged.
	/// </summary>
	private List<Card> filterCardList(Constants.FilterType filterType)
	{
		int manaCount = 0;
		switch (filterType)
		{
			case Constants.FilterType.color:
				this.cardListIndex = 0;
				// Matching is a case-insensitive substring test on the card's colored mana text.
				// Because it narrows the current list, earlier filters stay in force.
				filteredCardList = filteredCardList.FindAll(card => card.manaColored.ToLower().Contains(colorFilter.ToLower()));
				break;
			case Constants.FilterType.number:
				this.cardListIndex = 0;
				// If numberFilter cannot be parsed, manaCount is left at 0. A manaCount equal to
				// Constants.UI.maxManaCountFilter matches that cost or higher, so that toggle acts
				// as an "or more" bucket.
				int.TryParse(numberFilter, out manaCount);
				filteredCardList = filteredCardList.FindAll(card =>(manaCount.Equals(Constants.UI.maxManaCountFilter)) ? (card.convertedManaCost() >= Constants.UI.maxManaCountFilter) : (card.convertedManaCost().Equals(manaCount)));
				break;
			case Constants.FilterType.type:
				this.cardListIndex = 0;
				filteredCardList = filteredCardList.FindAll(card => card.type.ToLower().Contains(typeFilter.ToLower()));
				break;
			case Constants.FilterType.text:
				this.cardListIndex = 0;
				// A new search text replaces the last one rather than narrowing its result, so the
				// list is rebuilt from the full list with all filters.
				goto case Constants.FilterType.clear;
			case Constants.FilterType.clear:
				this.cardListIndex = 0;
				int.TryParse(numberFilter, out manaCount);
				// The list is rebuilt from completeCardList using every stored filter. An empty
				// color or type string matches every card, since any string contains the empty
				// string, and an empty numberFilter skips the cost test. Only the search term is
				// lowered before it is compared with allCardText.
				filteredCardList = completeCardList.FindAll(card => card.manaColored.ToLower().Contains(colorFilter.ToLower())   
				                                            && card.type.ToLower().Contains(typeFilter.ToLower())			   
				                                            && card.allCardText().Contains(textSearchFilter.ToLower())   
				                                            && ((!numberFilter.Equals(string.Empty)) ? 
															(manaCount.Equals(Constants.UI.maxManaCountFilter)) ? 
															(card.convertedManaCost() >= Constants.UI.maxManaCountFilter) : 
															(card.convertedManaCost().Equals(manaCount)) 
															: 
															(true)));
				break;
			case Constants.FilterType.loadMore:
				// Leaves both the list and cardListIndex unchanged, so loadMore continues from
				// where the last page ended.
				break;
		}

		return filteredCardList;
	}

	/// <summary>
	/// Shows the next page of up to 20 cards of cardList, starting at cardListIndex. isNewList
	/// destroys every item, and otherwise, unless isLoadMore is set, every item is hidden first so
	/// that only the new page shows. Items are taken from allCardGOs when present, or instantiated
	/// and registered there.
	/// </summary>
	public void loadMore(List<Card> cardList, bool isNewList = false, bool isLoadMore = false)
	{
		if (isNewList)
		{
			foreach (Transform child in cardListContainer.transform)
			{
				// Destroy takes effect at the end of the frame. allCardGOs keeps the old
				// references, which then compare equal to null and are dropped by the null check
				// below.
				GameObject.Destroy(child.gameObject);
			}
		}
		else if (isLoadMore == false)
		{
			for (int i = 0; i < cardListContainer.transform.childCount; i++)
			{
				cardListContainer.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		const int numberOfItemsPerList = 20;

		// Example with 45 cards: the first call loads 0 to 19 and sets the index to 20, the second
		// loads 20 to 39 and sets 40, and the third loads 40 to 44 and sets 45. At 45 the check
		// still passes, but the loop adds nothing.
		if (cardListIndex <= cardList.Count)
		{
			for (int i = cardListIndex; i < (cardListIndex + numberOfItemsPerList) && i < cardList.Count; i++)
			{
				// A destroyed item compares equal to null in Unity, so its stale entry is removed
				// and a new item is created below.
				if (allCardGOs.ContainsKey(cardList[i].name) && allCardGOs[cardList[i].name] == null)
				{
					allCardGOs.Remove(cardList[i].name);
				}
				if (allCardGOs.ContainsKey(cardList[i].name))
				{
					allCardGOs[cardList[i].name].SetActive(true);
				}
				else
				{
					GameObject cardGO = GameObject.Instantiate(cardPrefab);
					cardGO.transform.SetParent(cardListContainer.transform);
					cardGO.GetComponent<CardPrefabController>().init(cardList[i], gameObject);

					// Two catalogue entries with the same name share one item, because the lookup
					// above finds the first one.
					allCardGOs.Add(cardList[i].name, cardGO);
				}
			}
				
			// Min keeps the index at the list size when the last page is shorter than 20.
			cardListIndex = System.Math.Min(cardListIndex + numberOfItemsPerList, cardList.Count);
		}

		resizeCardSearchContainer(cardList.Count);
		cardCount.text = cardList.Count.ToString();
	}

	/// <summary>
	/// Sets the list height to one row per loaded card, where a row is a fixed fraction of the
	/// screen height, and then moves the scroll position to the start of the newest page.
	/// </summary>
	private void resizeCardSearchContainer(int CardListCount)
	{
		Vector2 size = cardListContainer.GetComponent<RectTransform>().sizeDelta;
		// Min limits the height to the number of cards passed in, even when cardListIndex is
		// larger.
		cardListContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, Screen.height * Constants.UI.rowHeightScreenPercentage * Mathf.Min(cardListIndex, CardListCount));

		float scrollBarValue = 1.0f;
		if(cardListIndex <= CardListCount)
		{
			// Puts the scroll position at the start of the newly added page. With 40 shown cards
			// the value is 20/40 = 0.5, so the position is 0.5. A first page of 20 cards or fewer,
			// or none, stays at the top.
			scrollBarValue = cardListIndex > Constants.UI.loadCardsCount ? (float)(cardListIndex - Constants.UI.loadCardsCount) / cardListIndex : 0f;
		}

		// verticalNormalizedPosition counts from the bottom, so the offset measured from the top
		// is subtracted from 1.
		cardListContainer.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = (1.0f - scrollBarValue);
	}

	/// <summary>
	/// Shows all cards at once instead of paging. A new list creates an item for each card, which
	/// makes Add throw on a name already in allCardGOs. Otherwise every child is hidden, and each
	/// card's existing item is looked up and shown, so an item must exist for every card.
	/// </summary>
	private void populateCardList(List<Card> cardList, bool isNewList = false){
		if(isNewList){
			foreach(Transform child in cardListContainer.transform){
				GameObject.Destroy(child.gameObject);
			}

			foreach(var card in cardList)
			{
				GameObject cardGO = GameObject.Instantiate(cardPrefab);
				cardGO.transform.SetParent(cardListContainer.transform);
				cardGO.GetComponent<CardPrefabController>().init(card, gameObject);

				allCardGOs.Add(card.name, cardGO);
			}
		} else {
			foreach(Transform child in cardListContainer.transform)
			{
				child.gameObject.SetActive(false);
			}

			foreach(var card in cardList)
			{
				allCardGOs[card.name].SetActive(true);
			}
		}

		resizeCardSearchContainer(cardList.Count());
		cardCount.text = cardList.Count.ToString();
	}
	
	/// <summary>
	/// Brings deckContainer in line with a deck model. It drops items for cards that left the
	/// model, creates or reuses one item per card, sets each item's count and the header totals,
	/// sorts the mainboard items under their headers, and moves the sideboard items to the end.
	/// </summary>
	private void populateDeck(Deck deck){
		// Items for cards that have left the model are removed first, as removing them changes
		// the counts that are then set from the model.
		remove_all_UI_orphans();

		//reset count
		totalDeckCardCount = 0;

		string cardName = string.Empty;
		Dictionary<string, DeckCard> deckCardList;
		bool isSideboard;

		// Gives one card dictionary per type key, and the sideboard has its own key named after
		// the sideboard type. Null keys are skipped.
		Dictionary<string, Dictionary<string,DeckCard>> cardLists = deck.getAllCardLists();
		foreach(var cardType in cardLists.Keys)
		{
			if(cardType == null){continue;}

			isSideboard = false;

			deckCardList = cardLists[cardType];
			int transformIndex = getIndex(cardType);
			var typeCount = 0;

			foreach(var deckCard in deckCardList.Values)
			{
				cardName = deckCard.card.name;
				if(cardName == null){continue;}

				// Sideboard items get the SB suffix, so the same card can sit in both sections
				// with separate items and counts.
				if(cardType.Equals(Constants.Card.Type.sideboard.ToString())){
					cardName += "SB";
					isSideboard = true;
				}

				//instantiate the deck card pillow
				GameObject cardGO = null;
				bool isNewCard = false;
				if(!deckCards.ContainsKey(cardName))
				{
					cardGO = GameObject.Instantiate(cardPrefab);
					isNewCard = true;
				}
				else
				{
					cardGO = deckCards[cardName];
				}

				// The item's name is set to its deckCards key each time, so items cloned by
				// addToDeck also carry the key as their name.
				cardGO.name = cardName;
				if(cardType.Equals(Constants.Card.Type.sideboard.ToString())){

					cardGO.GetComponent<CardPrefabController>().init(deckCard.card, gameObject, true, true);
					// Sideboard items are placed under the SIDEBOARD child first, and the end of
					// this method moves them to the end of deckContainer.
					cardGO.transform.SetParent(deckContainer.transform.Find("SIDEBOARD"));

				}else{
					cardGO.GetComponent<CardPrefabController>().init(deckCard.card, gameObject, true);
					cardGO.transform.SetParent(deckContainer.transform);
				}
				// The count comes from the model, overwriting any count the item held.
				cardGO.GetComponent<CardPrefabController>().Count = deckCard.cardCount;
				cardGO.GetComponent<CardPrefabController>().setCardText();

				if(isNewCard)
				{
					deckCards.Add(cardName, cardGO);
				}

				this.totalDeckCardCount += deckCard.cardCount;
				typeCount += deckCard.cardCount;
			}

			// Writes the model's total for this type into the header, replacing any changes
			// bumpTypeCount made.
			setTypeCount(cardType, typeCount);
		}

		//update card count
		deckCardCount.text = deck.totalMainDeckCardCount() + " / " + totalDeckCardCount;

		// Sort Cards in view by Mana then Color the set Index location.
		// Iterate over mainboard cards
		var combinedCards = new List<CardPrefabController> ();

		for (int i = 0; i < deckContainer.transform.childCount; i++) {
			// each i is potentially a single card
			var control = deckContainer.transform.GetChild (i).GetComponent<CardPrefabController> ();
			// if the non type header is a CardPrebab
			if (control != null) {
				// Add to a list combinedCards mainboard only
				combinedCards.Add (control);
			}
		}

		// Re-orded the CombinedCardsList by CardPrefab.x.y.z
		combinedCards = combinedCards.OrderByDescending(x => x.Card.convertedManaCost())
			.ThenBy(x => x.Card.manaColored)
			.ThenByDescending(x => x.Card.name).ToList();

		// Iterate over CardsPrefabs
		foreach(CardPrefabController toDeckBoxCombinedCard in combinedCards){
			// Apply SiblingSorting to unsorted CombinedCards
			toDeckBoxCombinedCard.transform.SetSiblingIndex(getIndex(toDeckBoxCombinedCard.Card.type));
		}
		// Each mainboard item now sits directly after its type header. Every item was inserted at
		// the same place, so the last one in the descending order ends up first, and each section
		// reads by ascending mana cost, then descending color text, then ascending name. The list
		// is then reused for the sideboard.
		combinedCards.Clear ();

		// Iterate over SideBoard cards
		var sideBoardContainer = deckContainer.transform.Find("SIDEBOARD");
		for (int i = 0; i < sideBoardContainer.childCount; i++) {
			// each i is potentially a single card
			var control = sideBoardContainer.GetChild (i).GetComponent<CardPrefabController> ();
			// if the non type header is a CardPrebab
			if (control != null) {
				// Add to a list combinedCards sideboard only
				combinedCards.Add (control);
			}
		}
		// Re-orded the CombinedCardsList by CardPrefab.x.y.z
		combinedCards = combinedCards.OrderBy(x => x.Card.manaColored)
			.ThenBy(x => x.Card.convertedManaCost())
			.ThenBy(x => x.Card.name).ToList();

		// Iterate over CombinedCards list moving everything into the deck container
		foreach (var toDeckBoxCombinedCard in combinedCards) {
			// SetParent appends each item as the last child. Taken in ascending color, cost and
			// name order, the sideboard items therefore follow every other child of deckContainer.
			toDeckBoxCombinedCard.transform.SetParent(deckContainer.transform);
			// Reenable Operations that did not set Deckbox with the Re-organization Code Above.
			toDeckBoxCombinedCard.enabled = true;
			toDeckBoxCombinedCard.transform.GetComponent<Image> ().enabled = true;
		}

		// The panel height is set from the number of deckCards keys after all items have been
		// added or removed.
		resizeDeckContainer();
	}

	/// <summary>
	/// Finds deckCards keys whose card is no longer in currentDeck and removes their items.
	/// Mainboard keys are searched in every type list except the sideboard. Keys are collected
	/// first because removeFromDeck changes deckCards, which cannot be changed while it is being
	/// enumerated.
	/// </summary>
	public void remove_all_UI_orphans(){
		Dictionary<string, Dictionary<string,DeckCard>> cardLists = currentDeck.getAllCardLists();
		bool isSideboard;

		List<string> cardsToRemove = new List<string>();
		foreach(var uidc in deckCards.Keys)
		{
			isSideboard = false;
			if (uidc.EndsWith("SB")) {
				isSideboard = true;
			}
			bool hasKey = false;
			if (!isSideboard) {
				foreach (var cardType in cardLists.Keys) {
					if (cardType.ToLower().Equals ("sideboard")) {
						continue;
					}

					var deckCardList = cardLists [cardType];
					if (deckCardList.ContainsKey (uidc)) {
						hasKey = true;
						break;
					}
				}
			} else {
				// Drops the two-character SB suffix, so a key ForestSB is checked as Forest in
				// currentDeck.sideboard.
				string cname = uidc.Substring (0, uidc.Length - 2);
				if (currentDeck.sideboard.ContainsKey (cname)) {
					hasKey = true;
				}
			}
			if (!hasKey) {
				cardsToRemove.Add (uidc);
			}
		}
		foreach (var c in cardsToRemove) {

			isSideboard = false;
			if (c.EndsWith ("SB")) {
				isSideboard = true;
			}

			// The count is set to 0, so the decrement in removeFromDeck takes it below zero and
			// the item is deleted.
			deckCards [c].GetComponent<CardPrefabController> ().Count = 0;
			removeFromDeck (deckCards [c], isSideboard);
		}
	}

	/// <summary>
	/// For every mainboard card, moves the copies above its mustHave count to the sideboard one at
	/// a time, through removeFromDeck and then addToDeck, so the model, items and header counts
	/// change together. Keys are copied to an array first, so the loop does not enumerate a
	/// dictionary that the moves may change.
	/// </summary>
	public void move_all_allowable_cards_to_sideboardUI()
	{
		Dictionary<string, DeckCard>[] decks = currentDeck.getAllMainDeckDictionaries ();
		foreach (var deck in decks) {
			string[] keys = deck.Keys.ToArray();
			foreach (var k in keys) {
				var c = deck [k];
				int cardCount = c.cardCount;
				// The loop runs as many times as the starting count, while the test rereads
				// c.cardCount on each pass, so moving stops once the model's count is no longer
				// above mustHave.
				for (int j = 0; j < cardCount; j++) {
					if (c.cardCount > c.mustHave) {
						GameObject cardGO = deckCards [k];
						removeFromDeck (cardGO);
						addToDeck (cardGO, true, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds one copy of the card shown by cardGO to the item keyed by its name, with SB appended
	/// for the sideboard, creating that item by cloning cardGO when needed. It then updates the
	/// model and the header count and rebuilds the panel with populateDeck. The addToDeck flag only
	/// controls scrolling to the changed item on mainboard adds.
	/// </summary>
	public void addToDeck(GameObject cardGO, bool addToDeck = true, bool addToSideboard = false)
	{
		//save scrollView position before ...card add 
		Vector2 anchorPosition = deckContainer.GetComponent<RectTransform>().anchoredPosition;
		string cardName = cardGO.name;

		if (addToSideboard) {cardName += "SB";}

		if(!deckCards.ContainsKey(cardName))
		{
			//create gameObject dynamically
			GameObject tempGO = GameObject.Instantiate(cardGO);

			//set gameObject attributes
			tempGO.transform.SetParent(deckContainer.transform);

			if(addToSideboard)
			{
				tempGO.name = cardName;
				tempGO.GetComponent<CardPrefabController>().init(cardGO.GetComponent<CardPrefabController>().Card, gameObject, true, true);
			}
			else
			{
				tempGO.GetComponent<CardPrefabController>().init(cardGO.GetComponent<CardPrefabController>().Card, gameObject, true);
			}

			deckCards.Add(cardName, tempGO);
			this.totalDeckCardCount++;
		}
		else
		{
			deckCards[cardName].GetComponent<CardPrefabController>().bumpCount();
			deckCards[cardName].GetComponent<CardPrefabController>().setCardText();
			this.totalDeckCardCount++;
		}

		if(!addToSideboard && addToDeck)
		{
			//restore scrollView position
			float scrollBarValue = (float)deckCards[cardName].transform.GetSiblingIndex() / deckContainer.transform.childCount;
			deckContainer.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = (1.0f - scrollBarValue);
		}

		if (addToSideboard) {
			this.currentDeck.addCardToDeck (cardGO.GetComponent<CardPrefabController> ().Card, true);
			// The header count is bumped here and then set again from the model by the
			// populateDeck call below.
			bumpTypeCount (Constants.Card.Type.sideboard.ToString(), 1);
		} else {
			this.currentDeck.addCardToDeck (cardGO.GetComponent<CardPrefabController> ().Card, false);
			bumpTypeCount (cardGO.GetComponent<CardPrefabController> ().Card.type, 1);
		}
		deckContainer.GetComponent<RectTransform>().anchoredPosition = anchorPosition;
		//update deck and then view cardCount
		populateDeck(currentDeck);
		deckCardCount.text = this.currentDeck.totalMainDeckCardCount() + " / " + totalDeckCardCount;
	}

	/// <summary>
	/// The height is one row per deck item, plus Constants.UI.deckCardTypeHeaders rows for the
	/// headers, with each row a fraction of the screen height.
	/// </summary>
	public void resizeDeckContainer()
	{
		int itemsInDeckCount = deckCards.Keys.Count + Constants.UI.deckCardTypeHeaders;
		Vector2 size = deckContainer.GetComponent<RectTransform>().sizeDelta;
		deckContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, Screen.height * Constants.UI.rowHeightScreenPercentage * (itemsInDeckCount));
	}

	/// <summary>
	/// Takes one copy off the item keyed by cardGO's name, with SB appended for the sideboard. It
	/// deletes the item and its key once the count is zero or below, then updates the model, the
	/// header count and the total text. The key must exist in deckCards, or the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public void removeFromDeck(GameObject cardGO, bool removeFromSideboard = false)
	{
		string cardName = cardGO.name;
		if (removeFromSideboard)
		{
			cardName += "SB";
		}

		deckCards[cardName].GetComponent<CardPrefabController>().Count--;
		deckCards[cardName].GetComponent<CardPrefabController>().setCardText();
		this.totalDeckCardCount--;

		if(deckCards[cardName].GetComponent<CardPrefabController>().Count <= 0)
		{
			deckCards.Remove(cardName);
			// Destroy is deferred to the end of the frame, so the CardPrefabController reads below
			// still find the card.
			GameObject.Destroy(cardGO);
		}

		resizeDeckContainer();

		if (removeFromSideboard) {
			this.currentDeck.removeCardFromDeck (cardGO.GetComponent<CardPrefabController> ().Card, true);
			bumpTypeCount (Constants.Card.Type.sideboard.ToString(), -1);
		} else {
			this.currentDeck.removeCardFromDeck (cardGO.GetComponent<CardPrefabController> ().Card, false);
			bumpTypeCount (cardGO.GetComponent<CardPrefabController> ().Card.type, -1);
		}

		deckCardCount.text = this.currentDeck.totalMainDeckCardCount() + " / " + totalDeckCardCount;
	}

	public void onCollapseClick()
	{
		gameObject.GetComponent<Animator>().SetTrigger("collapse");
	}

	public void onExpandClick()
	{
		gameObject.GetComponent<Animator>().SetTrigger("expand");
	}

	/// <summary>
	/// Chooses collapse or expand from whether layer 0 is in the DefaultOpen state. Any other state
	/// leads to expand.
	/// </summary>
	public void toggleCardSearch()
	{
		if(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DefaultOpen")){
			gameObject.GetComponent<Animator>().SetTrigger("collapse");
		}else{
			gameObject.GetComponent<Animator>().SetTrigger("expand");
		}
	}

	public void onAllToSideboardSelect()
	{
		menuContainerPanel.SetActive(false);
		// Cards are moved first and then saved, so the stored deck reflects the new sideboard.
		move_all_allowable_cards_to_sideboardUI();
		SaveCurrentDecktoDeckBox();
	}

	public void onDeckNameSelect()
	{
	}

	/// <summary>
	/// The field is set to the id RenameDeck returns, so the name shown always matches the key
	/// stored in DeckBox.
	/// </summary>
	public void onDeckNameEdit()
	{
		if(deckNameText.text != DeckId){
			DeckId = Singleton<DeckBox>.Instance.RenameDeck(DeckId, deckNameText.text);
			deckNameText.text = DeckId;

			SaveCurrentDecktoDeckBox();
		}
	}

	/// <summary>
	/// Fills the import field with a generated list: a leading newline, then one line per card with
	/// a count of 5. Nothing is added to the deck until the user runs an import.
	/// </summary>
	public void OnRandomDeckClick()
	{
		importPanel.SetActive(true);

		var deck = Singleton<DeckGenerator>.Instance.ProcedurallyGeneratedDeckFlatCurve(15, 0, 0.9f, Singleton<DeckGenerator>.Instance.getRandomColors(0,5), null);
		string deckString = Environment.NewLine;
		foreach (var card in deck){
			deckString += "5 " + card.name + Environment.NewLine;
		}

		importTextField.text = deckString;
	}

	public void onImportDeckClick()
	{
		if(importPanel.activeSelf)
		{
			importPanel.SetActive(false);
		}
		else
		{
			importPanel.SetActive(true);
		}
	}

	/// <summary>
	/// On Save Deck Click (Import Panel) - Clear off Current Cards and Import - the Import List
	/// </summary>
	public void onSaveDeckClick(){
		currentDeck.clearAllCards();
		importAdd(importTextField.text);
	}

	/// <summary>
	/// Import Panel link to Import Add (Refactor) onImportAddClick ~ importAdd(importTextField.text)
	/// </summary>
	public void onImportAddClick()
	{
		importAdd(importTextField.text);
	}

	/// <summary>
	/// Main Import Add Code - The reason the Import Panel exist
	/// </summary>
	/// <param name="deckString">deckString is a user passed in panel string</param>
	private void importAdd(string deckString){
		LoggingUtils.Log ("Start");
		// string.Replace returns a new string, so these two calls leave deckString unchanged.
		deckString.Replace(",", " ");
		deckString.Replace ("'", string.Empty);
		Deck importedDeck = null;

		string remainingDeckText = null;
		// The loader takes the pasted text and the id-keyed catalogue. Its remainingDeckText is
		// read below as a first status line, followed by any text handed back to the user.
		importedDeck = Deck.loadDeck_MTGGOLDFISH_clipboard (deckString, unsortedCompleteCardList, false, out remainingDeckText);
		importedDeck.translateMtgDeck_To_UIDeck (unsortedCompleteCardList);

		// Every copy is added to currentDeck one at a time, so imported cards add to what the deck
		// already holds. Callers that want the text to replace the deck clear it first.
		Dictionary<string, DeckCard>[] decks = importedDeck.getAllMainDeckDictionaries ();
		foreach (var deck in decks) {
			foreach (var c in deck.Values) {
				for (int j = 0; j < c.cardCount; j++) {
					this.currentDeck.addCardToDeck (c.card, false);
				}
			}
		}

		foreach (var c in importedDeck.sideboard.Values) {
			for (int j = 0; j < c.cardCount; j++) {
				this.currentDeck.addCardToDeck (c.card, true);
			}
		}

		// Some Formatting That I Need to Just Pass Through
		// Poor Mans Substring EX
		var breakLocation = remainingDeckText.IndexOf("\n");
		// Without a newline, the whole text is the status line. A space is appended, so the
		// substring after the break below is empty.
		if (breakLocation == -1) {
			breakLocation = remainingDeckText.Length;
			remainingDeckText = remainingDeckText + " ";
		}

		// The test is case-insensitive and looks only at the first line.
		if (remainingDeckText.Substring(0,breakLocation).ToLower().Contains ("all cards imported")) {
			setImportModeAdd (false);
			menuContainerPanel.SetActive (false);

			populateDeck(currentDeck);
		} else {
			// This Will move add-able left overs to this panel and the ones not understood back to deck.
			setImportModeAdd (true);
			GameObject.Find ("MessagePanel").GetComponentInChildren<Text> ().text = remainingDeckText.Substring(0,breakLocation);

			// Moves the The Cards we Really Did Not Understand Back to the Deck and the Added Cards To The AddedCards Panel
			importTextField.text = remainingDeckText.Substring(breakLocation + 1, remainingDeckText.Length - breakLocation - 1);
			// Lists the whole current deck by counts, not only the cards this import added.
			addedcardsText.text = currentDeck.translateUIDeck_To_mtgDeck ().printDeckListByCounts_Dec_Format ();

			populateDeck(currentDeck);
		}
		LoggingUtils.Log ("End");
		// The deck is saved in both outcomes, including when part of the text was not taken.
		SaveCurrentDecktoDeckBox ();
	}

	/// <summary>
	/// true shows the message and added-cards panels, sets both minimum sizes to the import panel's
	/// current height and disables UpdateButton. false hides both panels and enables the button
	/// again. The button is found by name, so an inactive button is not found and keeps its state.
	/// </summary>
	private void setImportModeAdd(bool mode){
		importPanel.transform.Find("textLayoutPanel").Find("MessagePanel").gameObject.SetActive(mode);
		AddedCardsPanel.SetActive(mode);

		if(mode){
			float importPanelHeight = importPanel.GetComponent<RectTransform> ().rect.height;

			importPanel.transform.Find("textLayoutPanel").Find("MessagePanel").GetComponent<LayoutElementExtras>().SetMin (importPanelHeight);
			AddedCardsPanel.GetComponent<LayoutElementExtras>().SetMin(importPanelHeight);
		}

		if (GameObject.Find ("UpdateButton") != null) {
			GameObject.Find ("UpdateButton").GetComponent<Button> ().interactable = !mode;
		}
	}

	/// <summary>
	/// Returns the sibling index just after the header for a card type, parsed case-insensitively
	/// from the type string. A type without a header returns 0. Enum.Parse throws for a string that
	/// names no Constants.Card.Type value.
	/// </summary>
	private int getIndex(string cardType)
	{
		Transform deckTypeHeader = null;

		switch (((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)))
		{
		case Constants.Card.Type.land:
			deckTypeHeader = this.landCardListHeader.transform;
			break;
		case Constants.Card.Type.creature:
			deckTypeHeader = this.creatureCardListHeader.transform;
			break;
		case Constants.Card.Type.artifact:
			deckTypeHeader = this.artifactCardListHeader.transform;
			break;
		case Constants.Card.Type.enchantment:
			deckTypeHeader = this.enchantmentCardListHeader.transform;
			break;
		case Constants.Card.Type.instant:
			deckTypeHeader = this.instantCardListHeader.transform;
			break;
		case Constants.Card.Type.planeswalker:
			deckTypeHeader = this.planeswalkerCardListHeader.transform;
			break;
		case Constants.Card.Type.sorcery:
			deckTypeHeader = this.sorceryCardListHeader.transform;
			break;
		case Constants.Card.Type.sideboard:
			deckTypeHeader = this.sideboardHeader.transform;
			break;
		default:
			break;
		}

		if(deckTypeHeader != null)
		{
			return deckTypeHeader.GetSiblingIndex() + 1;
		}

		return 0;
	}

	/// <summary>
	/// Writes an absolute count into the CountText of the header for the parsed type, and leaves
	/// the headers unchanged for a type without one.
	/// </summary>
	private void setTypeCount(string cardType, int count)
	{
		Text countText = null;

		switch (((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)))
		{
		case Constants.Card.Type.land:
			countText = this.landCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.creature:
			countText = this.creatureCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.artifact:
			countText = this.artifactCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.enchantment:
			countText = this.enchantmentCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.instant:
			countText = this.instantCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.planeswalker:
			countText = this.planeswalkerCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.sorcery:
			countText = this.sorceryCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.sideboard:
			countText = this.sideboardHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		default:
			break;
		}

		if(countText != null)
		{
			countText.text = count.ToString();
		}
	}

	/// <summary>
	/// Adds amount to the number in the header's CountText, so "3" with amount -1 becomes "2". The
	/// text must hold an integer for int.Parse, which initHeader makes sure of by starting it at
	/// "0".
	/// </summary>
	private void bumpTypeCount(string cardType, int amount = 1)
	{
		Text countText = null;

		switch (((Constants.Card.Type)Enum.Parse(typeof(Constants.Card.Type), cardType, true)))
		{
		case Constants.Card.Type.land:
			countText = this.landCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.creature:
			countText = this.creatureCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.artifact:
			countText = this.artifactCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.enchantment:
			countText = this.enchantmentCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.instant:
			countText = this.instantCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.planeswalker:
			countText = this.planeswalkerCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.sorcery:
			countText = this.sorceryCardListHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		case Constants.Card.Type.sideboard:
			countText = this.sideboardHeader.transform.Find("CountText").GetComponent<Text>();
			break;
		default:
			break;
		}

		if(countText != null)
		{
			int newCount = int.Parse(countText.text) + amount;
			countText.text = newCount.ToString();
		}
	}

	/// <summary>
	/// Clones the header prefab into deckContainer, names it and its TypeText after the upper-case
	/// type, and sets CountText to zero.
	/// </summary>
	private void initHeader(out GameObject target, GameObject source, string name)
	{
		target = GameObject.Instantiate(source);
		target.name = name;
		target.transform.SetParent(deckContainer.transform);
		target.transform.Find("TypeText").GetComponent<Text>().text = name;
		target.transform.Find("CountText").GetComponent<Text>().text = "0";
	}

	/// <summary>
	/// Each SetParent appends, so the order of these calls sets the starting order of the sections
	/// in deckContainer.
	/// </summary>
	private void initDeckTypeHeaders()
	{
		initHeader(out landCardListHeader, cardListHeaderPrefab,  Constants.Card.Type.land.ToString().ToUpper());
		initHeader(out creatureCardListHeader, cardListHeaderPrefab, Constants.Card.Type.creature.ToString().ToUpper());
		initHeader(out artifactCardListHeader, cardListHeaderPrefab, Constants.Card.Type.artifact.ToString().ToUpper());
		initHeader(out enchantmentCardListHeader, cardListHeaderPrefab, Constants.Card.Type.enchantment.ToString().ToUpper());
		initHeader(out instantCardListHeader, cardListHeaderPrefab, Constants.Card.Type.instant.ToString().ToUpper());
		initHeader(out planeswalkerCardListHeader, cardListHeaderPrefab, Constants.Card.Type.planeswalker.ToString().ToUpper());
		initHeader(out sorceryCardListHeader, cardListHeaderPrefab, Constants.Card.Type.sorcery.ToString().ToUpper());
		initHeader(out sideboardHeader, cardListHeaderPrefab, Constants.Card.Type.sideboard.ToString().ToUpper());
	}

	/// <summary>
	/// Opens the menu panel and loads the saved deck text into the import field.
	/// </summary>
	public void onMenuOpenClick()
	{
		importPanel.SetActive(false);
		menuContainerPanel.SetActive(true);
		// Saving first makes the stored text match currentDeck, so the field shows the current
		// deck. TrimEnd with an empty array removes trailing white space.
		SaveCurrentDecktoDeckBox ();
		importTextField.text = Singleton<DeckBox>.Instance.getDeck (DeckId).TrimEnd (new char[]{ });
	}

	/// <summary>
	/// Closes the menu panel, asking first when the import text has unsaved changes.
	/// </summary>
	public void onMenuCloseClick()
	{
		// The stored text is trimmed in the same way as on opening, so any edit made in the field
		// opens the dialog.
		if (Singleton<DeckBox>.Instance.getDeck (DeckId).TrimEnd (new char[]{ }) != importTextField.text) {
			if (UnsavedChangesWindownIsOpen == false) {
				UnsavedChangesWindownIsOpen = true;
				GameObject.Find ("Canvas").GetComponent<GCSceneManager> ().showTwoButtonDialog ("Looks like you might have Unsaved Changes.", "Discard Changes", "Continue Import", 
					(DialogManager response) => {
						UnsavedChangesWindownIsOpen = false;
						// The first button closes the menu without importing. The second reopens
						// the import panel and leaves the menu open.
						if (response.firstBtn) {
							setImportModeAdd (false);
							menuContainerPanel.SetActive (false);
						} 

						if (response.secondBtn) {
							importPanel.SetActive (true);
						}
					}
				);
			}
		} else {
			menuContainerPanel.SetActive (false);
		}
	}

	public void onSettingsClick()
	{
		if(SettingsPanel.activeSelf)
		{
			SettingsPanel.SetActive(false);
		}
		else
		{
			SettingsPanel.SetActive(true);
		}
	}

	public void showHeadsupDisplay()
	{
		// The frame rate drops to 3 while the overlay is shown, and hideHeadsupDisplay restores it
		// to 30.
		Application.targetFrameRate = 3;
		manaCurveBackgroundImg.SetActive(true);
	}

	public void hideHeadsupDisplay()
	{
		Application.targetFrameRate = 30;
		manaCurveBackgroundImg.SetActive(false);
	}

	public void hideScoreDisplay()
	{
		scorePanel.SetActive(false);
	}

	public void setMainButtonsInteractable(bool interactable)
	{
		// Only active buttons are found, so a button that is hidden now keeps its current state.
		Button[] buttons = buttonsPanel.GetComponentsInChildren<Button>();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].interactable = interactable;
		}
	}

	public void createNewDeck()
	{
		SaveCurrentDecktoDeckBox();
		// An empty DeckId makes init in the reloaded scene pick a new id.
		DeckId = string.Empty;
		GCSceneManager.switchSceneStatic("DeckBuilder");
	}

	public void startClickManaSimple(){
		LoggingUtils.Log ("Start");

		StartCoroutine (runManaSimple ());
		LoggingUtils.Log ("End");

	}

	/// <summary>
	/// Rebuilds the mainboard lands: it converts the UI deck, removes the mainboard lands, fills
	/// the free slots up to deckSize with the six land cards looked up by name, converts back,
	/// saves and redraws. All the work runs in the first frame, before the single yield.
	/// </summary>
	public IEnumerator runManaSimple(){
		currentDeck.translateUIDeck_To_mtgDeck();
		mtg2.Deck xrayDeck = currentDeck.mtg2Deck;
		xrayDeck.removeAllLands_Mainboard(true);
		mtg2.Card R = Singleton<CardLibrary>.Instance.getCardbyName("Mountain",false);
		mtg2.Card G = Singleton<CardLibrary>.Instance.getCardbyName("Forest",false);
		mtg2.Card W = Singleton<CardLibrary>.Instance.getCardbyName("Plains",false);
		mtg2.Card U = Singleton<CardLibrary>.Instance.getCardbyName("Island",false);
		mtg2.Card B = Singleton<CardLibrary>.Instance.getCardbyName("Swamp",false);
		mtg2.Card C = Singleton<CardLibrary>.Instance.getCardbyName("Waste",false);
		xrayDeck.fillEmptySlots_WithLand(ThinkSettingsManager.CurrentSettings.deckSize,R,G,W,U,B,C);
		currentDeck.translateMtgDeck_To_UIDeck (unsortedCompleteCardList);
		SaveCurrentDecktoDeckBox ();
		populateDeck(currentDeck);
		yield return null;

	}

	public void startClickManaTune()
	{
		bool secCalcThinkEarly;
		// A ThinkTimeSeconds setting of zero asks runThink to choose the time itself, which
		// replaces the passed time with 7200.
		if(ThinkSettingsManager.CurrentSettings.ThinkTimeSeconds == 0)
		{
			secCalcThinkEarly = true;
		}
		else
		{
			secCalcThinkEarly = false;
		}
		
		LoggingUtils.Log ("Start");

		// Mana-only mode without splashing, using the ManaThinkTimeSeconds setting.
		StartCoroutine (runThink(true, true, secCalcThinkEarly, ThinkSettingsManager.CurrentSettings.ManaThinkTimeSeconds));
		
		LoggingUtils.Log ("End");
	}
	
	public void startClickScore()
	{
		LoggingUtils.Log ("Start");

		StartCoroutine(runScore(1.0f));
		
		LoggingUtils.Log ("End");
	}

	/// <summary>
	/// Plays 500 simulated games with the current deck and shows speed, color screw, damage and a
	/// combined score. All three formula flags are set, so the score comes only from the branch
	/// that multiplies curve, drops and damage.
	/// </summary>
	private IEnumerator runScore(float penalizeColorScrew)
	{
		//enable scorePanel
		scorePanel.SetActive(true);

		mtg2.Game4Shard game = new mtg2.Game4Shard(false);
		if (game.deck1 != null)
		{
			game.deck1.clearSimpleStats();
		}
		if (game.p1 != null)
		{
			game.p1.stats.clearSimpleStats();
			game.p1.deckStats.clearSimpleStats();
		}
		GameEngineMTG.ManaUseOptimizerState state = new GameEngineMTG.ManaUseOptimizerState();
		state.formula_curve = true; // if ... then score *= deck.cumulativeStats.ManaPercent -- if deck.ManaPercent == 90%, then the player has 90% of mana
		state.formula_player_damage = true;
		state.formula_drops = true;

		var numberGames = 500;
		currentDeck.translateUIDeck_To_mtgDeck ();
		state.mulliganDecider = new GameEngineMTG.MulliganDecider(currentDeck.mtg2Deck);

		// Each card's rank is copied from the library entry with the same name before the games
		// are played.
		foreach (var card in currentDeck.mtg2Deck.cards) {
			card.rank = Singleton<CardLibrary>.Instance.getCardbyName (card.name, true).rank;
		}

		DateTime startTime = DateTime.Now;

		int turnLength = ThinkSettingsManager.CurrentSettings.gameTurns;
		string result = game.playGame( state.formula_player_damage, game, numberGames, turnLength, currentDeck.mtg2Deck, null, mtg2.Player.AttackType.AGGRO_ALL_CREATURES, mtg2.Player.AttackType.AGGRO_ALL_CREATURES);

		DateTime endTime = DateTime.Now;
		TimeSpan duration = endTime.Subtract (startTime);

		// CPU Speed calc
		mtg2.stats.ManaStat thestat = currentDeck.mtg2Deck.cumulativeStats;
		// Speed is games played per second of wall time, rounded to a whole number.
		double speed = thestat.GamesPlayed / duration.TotalSeconds;
		speed = (int)Math.Round (speed);
		optSpeed.text = "CPU Speed: " + speed;
		// Turns marked as color-screwed, as a percentage of the game length.
		optColorScrew.text = "Color Screw % " + (Math.Round (thestat.turnsColorScrewed / thestat.gameLength * 100));
		optDamage2Player.text = "Damage: " + (thestat.sumDamageToOpponent / thestat.GamesPlayed + " TTK: " + (thestat.TurnsToKill / thestat.GamesPlayed));

		double drops = thestat.Drops / numberGames;
		double curve = thestat.ManaPercent;
		double damage = thestat.sumDamageToOpponent / numberGames;
		double colorScrew = thestat.turnsColorScrewed / thestat.gameLength;
			
		double value = 0;

		if (state.formula_drops && !state.formula_player_damage)
		{
			value += drops;
		}

		if (state.formula_player_damage && !state.formula_drops)
		{
			value += damage;
		}

		if (state.formula_player_damage && state.formula_drops)
		{
			value = drops * damage;
		}

		if(state.formula_curve)
		{
			if(state.formula_drops && state.formula_player_damage)
			{
				// Example: drops 8, damage 12 and curve 0.9 give the ceiling of 86.4, which is 87.
				value = (int)Math.Ceiling (((curve) * (drops) * (damage)));
			}else if(state.formula_drops || state.formula_player_damage)
			{
				value = (int)Math.Ceiling (value * curve);
			}
			else
			{
				value = (int)Math.Ceiling (curve * 100);
			}
		}

		if(!state.formula_curve && !state.formula_drops && !state.formula_player_damage)
		{
			value = (int)Math.Ceiling(((curve) * (drops) * (damage)));
		}
			
		// Continuing the example, a color screw of 0.1 with penalty 1.0 gives 87 × 0.9 = 78.3,
		// shown as 78.
		var score = value * (1.0 - colorScrew * penalizeColorScrew);

		// These roundings affect only the display. The curve is shown as a percentage.
		drops = (float)System.Math.Round (drops);
		damage = (float)System.Math.Round (damage);
		curve = (float)System.Math.Round (curve * 100);
			
		optDeckScore.text = "Score: " + System.Math.Round (score)
			+ " (drops: " + drops
			+ " / damage: " + damage
			+ " / curve: " + curve + "%)";

		setScoreLrText(optDeckScore.text,optColorScrew.text,optDamage2Player.text);
		yield return null;

		// Converts the engine deck back to the UI deck after the games.
		currentDeck.translateMtgDeck_To_UIDeck (unsortedCompleteCardList);
		yield return null;
	}

	private void setScoreLrText(string score, string colorScrew, string damage)
	{
		scoreLowerRightGO.GetComponent<Text>().text = score;
		scoreLowerRightGO.transform.Find("ColorScrew").GetComponent<Text>().text = colorScrew;
		scoreLowerRightGO.transform.Find("DamageToPlayer").GetComponent<Text>().text = damage;
	}

	/// <summary>
	/// Full optimisation with splashing allowed, and the think time is always chosen by runThink.
	/// </summary>
	public void startClickThink(){
		LoggingUtils.Log ("Start");

		bool useEarlyThinkCalculation = true;

		StartCoroutine (runThink (false, false, useEarlyThinkCalculation));

		LoggingUtils.Log ("End");

	}

	/// <summary>
	/// Limits colors by turning splashing off. A zero ThinkTimeSeconds setting lets runThink choose
	/// the time.
	/// </summary>
	public void startClickThink_LimitColors(){
		LoggingUtils.Log ("Start");

		bool secCalcThinkEarly;
		if(ThinkSettingsManager.CurrentSettings.ThinkTimeSeconds == 0)
		{
			secCalcThinkEarly = true;
		}
		else
		{
			secCalcThinkEarly = false;
		}

		StartCoroutine (runThink(false, true, secCalcThinkEarly, ThinkSettingsManager.CurrentSettings.ThinkTimeSeconds));

	}
	
	/// <summary>
	/// No splashing, with a fixed setting of 5 seconds and no calculation.
	/// </summary>
	public void startClickThink_quick(){
		LoggingUtils.Log ("Start");

		StartCoroutine (runThink(false, true, false, 5));
		
		LoggingUtils.Log ("End");

	}

	/// <summary>
	/// Estimates a think time in seconds. It times 1000 sample games of a fixed MonoAverage deck to
	/// get games per second, sets speedFactor to 15000 divided by that speed and clamps it to 1..6,
	/// and divides the goal by deckSize / missing, clamped to 1..3. Example: deckSize 40 with 20
	/// cards, full mode and 5000 games per second give 600 × 3 / 2 = 900.
	/// </summary>
	public int howManySecondsToThink (mtg2.Deck myDeck, bool manaOnly, out double speedFactor)
	{
		// An empty deck in mana-only mode needs no time and reports a factor of 1.
		if (myDeck.cards.Count == 0 && manaOnly)
		{
			speedFactor = 1;
			return 0;
		}

		int SAMPLE_GAMES_IN_XSECS = 15000;
		int OPT_GOAL;
		if (manaOnly) {
			OPT_GOAL = 90;
		} else {
			OPT_GOAL = 600;
		}
		int SAMPLE_GAMES = 1000;

		//the function gets more accurate with higher sample size
		mtg2.ManaShard deckCosts;
		deckCosts = myDeck.sumDeckManaCosts();
		int numColors = deckCosts.numberOfColors();
		if (numColors == 0 || numColors > 5)
		{ numColors = 5; }

		mtg2.Game4Shard game = new mtg2.Game4Shard(false);
		mtg2.decks.MonoAverage monoDeck = new mtg2.decks.MonoAverage(true,2,2,4,4,17,0);

		DateTime startTime = DateTime.Now;
		string result = game.playGame(false, game, SAMPLE_GAMES,9, monoDeck, null, mtg2.Player.AttackType.AGGRO_ALL_CREATURES, mtg2.Player.AttackType.AGGRO_ALL_CREATURES);
		DateTime endTime = DateTime.Now;
		TimeSpan duration = endTime.Subtract (startTime);
		mtg2.stats.ManaStat thestat = monoDeck.cumulativeStats;
		double speed = thestat.GamesPlayed / duration.TotalSeconds;
		speedFactor = SAMPLE_GAMES_IN_XSECS / speed ;
		if (speedFactor > 6) { 
			speedFactor = 6; 
		}
		if (speedFactor < 1){
			speedFactor = 1;
		}


		int missing = ThinkSettingsManager.CurrentSettings.deckSize - myDeck.cards.Count();
			
		int numberListsMem = 1;

		if (missing > ThinkSettingsManager.CurrentSettings.deckSize) { 
			missing = ThinkSettingsManager.CurrentSettings.deckSize; 
		}

		// A full or overfull deck needs no time. Note that speedFactor has already been set by
		// then.
		if (missing <= 0) { 
			return 0;
		}

		// Integer division, so deckSize 40 with 15 cards missing gives 2.
		numberListsMem = (ThinkSettingsManager.CurrentSettings.deckSize) / (missing);

		if (numberListsMem > 3) { 
			numberListsMem = 3; 
		}
		if (numberListsMem < 1) { 
			numberListsMem = 1; 
		}

		// Speed Factor - the faster the cpu, the lower the speedFactor
		int returnNumVal = (int)Math.Round (OPT_GOAL * speedFactor / numberListsMem ) ;


		// Results are raised to at least 240 seconds in full mode and at least 90 in mana-only
		// mode.
		if (!manaOnly) {
			if (returnNumVal < 240) {
				returnNumVal = 240;
			}
		} else {
			if (returnNumVal < 90) {
				returnNumVal = 90;
			}
		}

		return returnNumVal;
	}

	/// <summary>
	/// Optimises currentDeck over many frames. It checks for cards, converts the deck to an engine
	/// deck, rebuilds the land slots, and calls optimize up to loopCount times, showing the best
	/// deck after each pass. At the end it restores the best record, puts back the sideboard cards
	/// it set aside, saves and redraws. manaOnly limits the sideboard to mana cards, and
	/// do_not_splash is passed to the land tools.
	/// </summary>
	IEnumerator runThink(bool manaOnly, bool do_not_splash, bool calculateThinkTime, int thinkSecs=1)
	{
		bool skipProcessing = false;

		int deckSize = ThinkSettingsManager.CurrentSettings.deckSize; 
		int gameLength = ThinkSettingsManager.CurrentSettings.gameTurns;
		DateTime startTime = DateTime.Now;
		DateTime endTime = DateTime.Now;
		TimeSpan duration = endTime.Subtract (startTime);
		
		yield return null;

		Deck myDeck = currentDeck;

		if (myDeck.sideboard.Count() == 0 && myDeck.totalMainDeckCardCount() == 0)
		{
			skipProcessing = true;

			//create dialog to handle errors
			GameObject.Find("Canvas").GetComponent<GCSceneManager>().showTwoButtonDialog("You need to add cards first.", "Add them by searching", "Import them",
				(DialogManager response) =>
				{
					if(response.firstBtn)
					{
						onExpandClick();
					}
					else if(response.secondBtn)
					{
						onMenuOpenClick();
					}
				}
			);
		}

		// This extra frame does not end the coroutine. The skipProcessing flag is what stops the
		// work below.
		if(skipProcessing)
		{
			yield return null;
		}

		// Full mode needs sideboard cards to choose from, so a deck with only mainboard cards is
		// turned away with a dialog.
		if (skipProcessing == false && manaOnly == false && myDeck.sideboard.Count() == 0 && myDeck.totalMainDeckCardCount() > 0)
		{
			skipProcessing = true;
			//create dialog to handle errors
			GameObject.Find("Canvas").GetComponent<GCSceneManager>().showTwoButtonDialog("Some cards must be in sideboard.", "How to Move All to Sideboard?", "I will add some now.",
				(DialogManager response) =>
				{
					if(response.firstBtn)
                    {
                        onMenuOpenClick();
                    }
                    else if(response.secondBtn)
                    {
						onExpandClick();
                    }
				}
			);
		}

		yield return null;

		if(skipProcessing == false)
		{
			// Every main button is disabled during the search except CollectionButton.
			showHeadsupDisplay ();

			//disable thinkButtons first
			setMainButtonsInteractable(false);

			//enable collectionButton
			buttonsPanel.transform.Find("CollectionButton").GetComponent<Button>().interactable = true;

			mtg2.Deck theDeckFromDeckBox = null;

			myDeck.translateUIDeck_To_mtgDeck ();
			// Ranks are copied from the library for both the mainboard and the sideboard before
			// the search.
			foreach (mtg2.Card c in myDeck.mtg2Deck.cards.Concat(myDeck.mtg2Deck.sideboard)) {
				c.rank = Singleton<CardLibrary>.Instance.getCardbyName (c.name, true).rank;
			}
			theDeckFromDeckBox = myDeck.mtg2Deck;
	
			List<mtg2.Card> existingSB = null;
			List<mtg2.Card> expungedCards = null;
			// Basic lands are cleared from the sideboard here and again at the end, so the land
			// candidates added below exist only during the search.
			theDeckFromDeckBox.removeAll_Basic_Lands_Sideboard();
			
			mtg2.Card R = Singleton<CardLibrary>.Instance.getCardbyName("Mountain", false);
			mtg2.Card G = Singleton<CardLibrary>.Instance.getCardbyName("Forest", false);
			mtg2.Card W = Singleton<CardLibrary>.Instance.getCardbyName("Plains", false);
			mtg2.Card U = Singleton<CardLibrary>.Instance.getCardbyName("Island", false);
			mtg2.Card B = Singleton<CardLibrary>.Instance.getCardbyName("Swamp", false);
			mtg2.Card C = Singleton<CardLibrary>.Instance.getCardbyName("Waste", false);
			
			if (manaOnly)
			{
				// Remove All Non Lands Sideboard Cards
				existingSB = theDeckFromDeckBox.removeAll_NonMana_Sideboard();
				// In mana-only mode, non-mana sideboard cards are set aside in existingSB, the
				// mainboard lands are replaced by automatic lands, and minimum land candidates are
				// added to the sideboard.
				theDeckFromDeckBox.removeAllLands_Mainboard(true);
				theDeckFromDeckBox.autoAddLands(25, deckSize, R, G, W, U, B, C);
				theDeckFromDeckBox.addMinimumLandsToSideboard(ThinkSettingsManager.CurrentSettings.maxLands, do_not_splash, R, G, W, U, B, C);

			}
			else
			{
				theDeckFromDeckBox.removeAllLands_Mainboard(true);
				mtg2.ManaShard deckCosts = theDeckFromDeckBox.sumDeckManaCosts();
				if (deckCosts.pieColors() == 0)
				{
					// When pieColors reports zero, the no-splash rule is dropped for full mode.
					do_not_splash = false;
				}

				int landsInSideboard = theDeckFromDeckBox.addMinimumLandsToSideboard(ThinkSettingsManager.CurrentSettings.maxLands, do_not_splash, R, G, W, U, B, C);
				
				if ((int)deckCosts.pieColors() > 0 && do_not_splash)
				{
					// Off-color sideboard cards are kept in expungedCards and returned to the
					// sideboard after the search.
					expungedCards = theDeckFromDeckBox.removeOffColorsFromSideboard();
				}
				theDeckFromDeckBox.autoAddLands(30, deckSize, R, G, W, U, B, C);
			}
			// The land tools add one library copy many times over: each land they added becomes its own
			// engine card, so that it is played as a land of its own.
			mtg2.Card[] basics = { R, G, W, U, B, C };
			theDeckFromDeckBox.cards = theDeckFromDeckBox.cards.Select(c => basics.Contains(c) ? unsortedCompleteCardList[c.id].translateUICard_To_mtgCard() : c).ToList();
			// The sideboard gets the same replacement, which covers the land candidates added
			// above.
			theDeckFromDeckBox.sideboard = theDeckFromDeckBox.sideboard.Select(c => basics.Contains(c) ? unsortedCompleteCardList[c.id].translateUICard_To_mtgCard() : c).ToList();

			yield return null;

			double cpuSpeedFactor = 0;
			// A setting of 1 second or less, or a request to calculate, sets the budget to 7200
			// without calling howManySecondsToThink. cpuSpeedFactor stays 0 and is only passed on
			// to updateScoreText.
			if (thinkSecs <= 1  || calculateThinkTime == true)
			{
				LoggingUtils.Log ("Runing howManySecondsToThink");
				thinkSecs = 7200;
			}

			mtg2.ManaUseOptimizer3 muo = null;
			muo = new mtg2.ManaUseOptimizer3 ();

			// Passes are thinkSecs / 4, clamped to 5..100. For example, 20 seconds gives 5 passes
			// and 7200 gives 1800, capped at 100. A budget of zero gives no passes.
			int loopCount = thinkSecs/4;
			if (loopCount < 5) { 
				loopCount = 5; 
			}

			if (thinkSecs == 0)
			{
				skipProcessing = true;
				loopCount = 0;
			}

			// only loop at most 100 times
			if (loopCount > 100) { loopCount = 100; }

			GameEngineMTG.ManaUseOptimizerState state = new GameEngineMTG.ManaUseOptimizerState ();
			state.playsize = deckSize;
			state.gameLen = gameLength;
			state.t = thinkSecs;
			state.num_returns = loopCount;
			// Only the drops term is on for this search, so the curve and damage terms stay off in
			// both modes.
			state.formula_curve = false;
			state.formula_player_damage = false;
			if (manaOnly) {
				state.formula_player_damage = false;
			}
			state.formula_drops = true;
			state.formula_colorGreedPenalty = 0;
			state.minLand = ThinkSettingsManager.CurrentSettings.minLands;
			state.maxLand = ThinkSettingsManager.CurrentSettings.maxLands; 
			state.minCreature = ThinkSettingsManager.CurrentSettings.minCreatures;
			state.maxCreature = ThinkSettingsManager.CurrentSettings.maxCreatures;
            
            // -- Notice Panel
            noticePanel.show();

			yield return null;

			GameEngineMTG.DeckPerfRecord searchSpaceDpr = null;
			GameEngineMTG.DeckPerfRecord bestDpr = null;
			int lastTestCount = 0;
			for (int i = 0; i < loopCount; i++) {
				// Each pass continues from the deck the last pass returned. state.perfCache keeps
				// the records, and copyOfBestDpr returns the best so far.
				theDeckFromDeckBox = muo.optimize(theDeckFromDeckBox, state);

				yield return null;


				searchSpaceDpr = theDeckFromDeckBox.dpr;
				bestDpr = state.perfCache.copyOfBestDpr();

				bool searchSameAsBest = false;
				if (searchSpaceDpr != null)
				{
					// Tells whether the deck just searched is the same as the best record. The
					// later early-exit checks use this.
					searchSameAsBest = searchSpaceDpr.guidByteComparison(bestDpr);
				}

				if (bestDpr != null) {
					// The best record is loaded into the working deck so that it can be shown. The
					// search position is restored after the display frame.
					state.restoreDeckFromDpr (theDeckFromDeckBox, bestDpr);

					mtg2.ManaShard anyColorsAvailable = theDeckFromDeckBox.sumDeckManaCosts ();
					int numberOfColors = anyColorsAvailable.numberOfColors ();
					int games_limit = 1500;
					if (manaOnly)
					{
						// The game limit is 1500, or in mana-only mode 5000 per color plus 15000,
						// so two colors give 25000.
						games_limit = 5000 * numberOfColors + 15000;
					}

					// Check if we can exit this procedure early.  This stops us
					// from wasting loops if nothing new is being compared, plus
					// turns off the simulations and other processing.
					if (ThinkSettingsManager.EndThinkEarly)
					{
						bool quickenthinkprocess = false;
						// Any of three cases marks the search as settled: enough games with the
						// best being the deck just searched, more than 60000 games, or enough
						// games with only one game added since the last pass.
						if (theDeckFromDeckBox.dpr.N >= games_limit && searchSameAsBest == true)
						{
							quickenthinkprocess = true;
						}

						if (theDeckFromDeckBox.dpr.N > 60000)
						{
							quickenthinkprocess = true;
						}
						
						if (theDeckFromDeckBox.dpr.N >= games_limit && ((theDeckFromDeckBox.dpr.N - lastTestCount) == 1))
						{
							quickenthinkprocess = true;
						}
						lastTestCount = theDeckFromDeckBox.dpr.N;

						if (quickenthinkprocess)
						{
							// Settling shrinks state.t. At three times the limit, t becomes 90% of
							// t minus 2, with t minus 2 kept at 2 or more. At twice the limit it
							// becomes 90%, and otherwise 95%. Example: t of 100 at three times the
							// limit gives (98 × 9) / 10 = 88.
							if (theDeckFromDeckBox.dpr.N >= (games_limit * 3))
							{
								int temp = state.t - 2;

								if (temp < 2)
								{
									temp = 2;
								}
								state.t = (temp * 9) / 10;
							}
							else if (theDeckFromDeckBox.dpr.N >= (games_limit * 2))
							{
								state.t = (state.t * 9) / 10;
							}
							else if (theDeckFromDeckBox.dpr.N >= games_limit)
							{
								state.t = (state.t * 95) / 100;
							}
						}
					}

					if(state.t <= 2)
					{
						// Once t is 2 or less, i is set to loopCount, so the loop ends after this
						// pass.
						i = loopCount;
					}

					myDeck.mtg2Deck = theDeckFromDeckBox;
						
					myDeck.translateMtgDeck_To_UIDeck (unsortedCompleteCardList);
					currentDeck = myDeck;
						
					populateDeck(myDeck);
					manaCurve.text = theDeckFromDeckBox.printManaCurve_simple ();
						
					endTime = DateTime.Now;
					duration = endTime.Subtract (startTime);
						
					updateScoreText(muo, state, duration, cpuSpeedFactor, state.t, i, loopCount);
                    noticePanel.hide();
					yield return null;
					state.restoreDeckFromDpr(theDeckFromDeckBox, searchSpaceDpr);
				}
				myDeck.mtg2Deck = theDeckFromDeckBox;

				if (loopCount > 0)
				{
					// The bar fills by the share of passes started, reaching (loopCount - 1) /
					// loopCount on the last pass. It is reset to 0 after the loop.
					loadingBarImage.fillAmount = ((float)(i)) / loopCount;
				}
				yield return null;
			}
				
			// The final deck is the best record over all passes, not the last deck searched.
			bestDpr = state.perfCache.copyOfBestDpr();
			if (bestDpr != null) {
				state.restoreDeckFromDpr(theDeckFromDeckBox, bestDpr);
			}
				
			if (manaOnly) {
				// existingSB is filled only in mana-only mode, so it is added back only there.
				theDeckFromDeckBox.sideboard.AddRange(existingSB);
			}

			if (expungedCards != null) {
				theDeckFromDeckBox.sideboard.AddRange(expungedCards);
			}
			theDeckFromDeckBox.removeAll_Basic_Lands_Sideboard();
				
			myDeck.mtg2Deck = theDeckFromDeckBox;
				

			myDeck.translateMtgDeck_To_UIDeck (unsortedCompleteCardList);
			
			// The result is saved before the redraw and again after the final score text, once the
			// buttons are enabled.
			SaveCurrentDecktoDeckBox ();
			currentDeck = myDeck;
			populateDeck(myDeck);

			yield return null;
			loadingBarImage.fillAmount = 0;
			yield return null;
				
			endTime = DateTime.Now;
			duration = endTime.Subtract (startTime);
				
			updateScoreText(muo, state, duration, cpuSpeedFactor, thinkSecs, loopCount, loopCount);
				 
			setMainButtonsInteractable(true);
			
			hideHeadsupDisplay();
			SaveCurrentDecktoDeckBox ();
		}
	}
	
	/// <summary>
	/// Writes progress and stats. It shows the passes done, cached records per second as the speed,
	/// and averages from the current engine deck's dpr, each rounded. Example: drops 123 over N of
	/// 40 gives round(30.75) / 10 = 3.1. The color-screw and damage lines are written only when
	/// their divisors are non-zero.
	/// </summary>
	private void updateScoreText(mtg2.ManaUseOptimizer3 muo, GameEngineMTG.ManaUseOptimizerState state, TimeSpan duration, double cpuSpeedFactor, int thinkSecs, int loopIteration, int loopCountGoal)
	{
		double speed = muo.count / duration.TotalSeconds;
		double mycount = state.perfCache.size () / duration.TotalSeconds;
		speed = (int)Math.Round (speed);
		mycount = (int)Math.Round (mycount);
		double spdFct = Math.Round (cpuSpeedFactor, 2);
		optSpeed.text = "Think " + thinkSecs + " (seconds) " + loopIteration + "/" + loopCountGoal + " (speed=" + mycount + ")";

		double avgX = 0;
		double avgDrops = 0;
		double avgDamage = 0;
		double avgCurve = 0;
		double avgColorScrew = 0;
		GameEngineMTG.DeckPerfRecord dpr = null;
		dpr = currentDeck.mtg2Deck.dpr;
		if (dpr != null && dpr.N > 0) {
			avgX = Math.Round (dpr.sum_X * 100d / dpr.N) / 100d;
			avgDrops = Math.Round (dpr.drops * 10d / dpr.N) / 10d;
			avgDamage = Math.Round (dpr.damage * 10d / dpr.N) / 10d;
			avgCurve = Math.Round (dpr.curve * 100d * 10d / dpr.N) / 10d;
			avgColorScrew = Math.Round (dpr.colorscrew * 100d * 10d / dpr.N) / 10d;
		}
		optDeckScore.text = "Drops: " + avgDrops;
		optCacheSize.text = "Searching " + state.perfCache.size () + " Decks Combos";
		mtg2.stats.ManaStat thestat = currentDeck.mtg2Deck.cumulativeStats;
		if (thestat.gameLength != 0)
		{
			optColorScrew.text = "Color Screw % " + (Math.Round (thestat.turnsColorScrewed / thestat.gameLength * 100)) + " Game Length:" + thestat.gameLength;
		}
		if (thestat.GamesPlayed != 0)
		{
			optDamage2Player.text = "Damage Dealt: " + (thestat.sumDamageToOpponent / thestat.GamesPlayed + " Drop:" + thestat.Drops / thestat.GamesPlayed);
		}
	}

	/// <summary>
	/// In the editor, each call flips between portrait and landscape, starting with portrait. On
	/// devices the layout follows Screen.orientation, and any value other than Portrait gets the
	/// landscape layout. AspectRatioGroup then recomputes positions for the new anchors.
	/// </summary>
	public void OrientationChange()
	{
		if (Application.isEditor)
		{
			if (lastMode == 0)
			{
				setPortrait();
				lastMode = 1;
			}
			else
			{
				setLandScape();
				lastMode = 0;
			}
		}
		else if (Screen.orientation == ScreenOrientation.Portrait)
		{
			setPortrait();
		}
		else
		{
			setLandScape();
		}

		GameObject.FindObjectOfType<AspectRatioGroup>().setPositions();
	}

	/// <summary>
	/// Anchors are fractions of the parent. The menu panel reaches 48% of the width, the button bar
	/// the full width, settings starts at 20%, header buttons reach 35%, and the import and mana
	/// panels nearly fill the screen.
	/// </summary>
	private void setPortrait()
	{
		//left panel
		ResizePanel(menuContainerPanel.transform.Find("MenuPanel").gameObject, Anchor.xmax, 0.48f);

		//bottom canvas
		ResizePanel(buttonsPanel, Anchor.xmax, 1);

		//right panel
		ResizePanel(SettingsPanel.transform.Find("SettingsPanel").gameObject, Anchor.xmin, 0.2f);

		//top panel
		ResizePanel(GameObject.Find("HeaderButtonsPanel").gameObject, Anchor.xmax, 0.35f);

		//import panel
		RectTransform importPanelRect = importPanel.GetComponent<RectTransform>();
		importPanelRect.anchorMax = new Vector2(1f, 1f);
		importPanelRect.anchorMin = new Vector2(0f, 0f);
		importPanelRect.anchoredPosition = Vector2.zero;

		//mana curve panel
		RectTransform maxCurvePanelRect = manaCurveBackgroundImg.transform.Find("manaTextWhiteBG").GetComponent<RectTransform>();

		maxCurvePanelRect.anchorMax = new Vector2(0.95f, 0.94f);
		maxCurvePanelRect.anchorMin = new Vector2(0.05f, 0.0f);
		maxCurvePanelRect.anchoredPosition = Vector2.zero;
	}

	/// <summary>
	/// Narrower side panels for a wide screen. The menu reaches 20%, the buttons 52%, settings
	/// starts at 60%, header buttons reach 19%, and the import and mana panels are centered between
	/// 30% and 70% of the width.
	/// </summary>
	private void setLandScape()
	{
		//left panel
		ResizePanel(menuContainerPanel.transform.Find("MenuPanel").gameObject, Anchor.xmax, 0.2f);

		//bottom canvas
		ResizePanel(buttonsPanel, Anchor.xmax, 0.52f);

		//right panel
		ResizePanel(SettingsPanel.transform.Find("SettingsPanel").gameObject, Anchor.xmin, 0.6f);

		//top panel
		ResizePanel(GameObject.Find("HeaderButtonsPanel").gameObject, Anchor.xmax, 0.19f);

		//import panel
		RectTransform importPanelRect = importPanel.GetComponent<RectTransform>();
		importPanelRect.anchorMax = new Vector2(0.7f, 0.95f);
		importPanelRect.anchorMin = new Vector2(0.3f, 0.05f);
		importPanelRect.anchoredPosition = Vector2.zero;
		
		//mana curve panel
		RectTransform maxCurvePanelRect = manaCurveBackgroundImg.transform.Find("manaTextWhiteBG").GetComponent<RectTransform>();

		maxCurvePanelRect.anchorMax = new Vector2(0.7f, 0.95f);
		maxCurvePanelRect.anchorMin = new Vector2(0.3f, 0.02f);
		maxCurvePanelRect.anchoredPosition = Vector2.zero;
	}

	/// <summary>
	/// Changes one anchor coordinate and keeps the others. anchoredPosition is then set to zero, so
	/// the panel sits exactly on its new anchors.
	/// </summary>
	private void ResizePanel(GameObject panel, Anchor anchor, float value)
	{
		RectTransform panelRect = panel.GetComponent<RectTransform>();

		switch (anchor)
		{
			case Anchor.xmax:
				panelRect.anchorMax = new Vector2(value, panelRect.anchorMax.y);
				break;
			case Anchor.ymax:
				panelRect.anchorMax = new Vector2(panelRect.anchorMax.x, value);
				break;
			case Anchor.xmin:
				panelRect.anchorMin = new Vector2(value, panelRect.anchorMin.y);
				break;
			case Anchor.ymin:
				panelRect.anchorMin = new Vector2(panelRect.anchorMin.x, value);
				break;
			default:
				Debug.LogError("An anchor should have been spcified?");
				break;
		}

		panelRect.anchoredPosition = Vector2.zero;
	}



	public void runDebugUpdate()
	{
		// Forwards the call to the InputManager singleton.
		Singleton<InputManager>.Instance.runDebugUpdate();
	}
}
