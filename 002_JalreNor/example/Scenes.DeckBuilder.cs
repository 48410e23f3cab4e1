// The deck builder scene: the card search with its filters and pages, the deck with its sideboard,
// the menu and import panel, as DeckBuilderController, its card tiles and headers look them up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the deck builder scene in code: each panel is made under the canvas, and the
	/// controller added at 941 is handed its labels, containers and prefabs through public fields,
	/// while buttons and inputs are bound to its methods by name.
	/// </summary>
	static void DeckBuilder()
	{
		GameObject canvas = Canvas("DeckBuilder");
		CardInfoPanel(canvas);
		// The controller sits on the canvas itself, so every Button call below can bind to it
		// before any of its fields are filled.
		DeckBuilderController controller = canvas.AddComponent<DeckBuilderController>();

		// Search header: the card count and the collapse / expand buttons.
		GameObject header = Obj("CardListHeaderPanel", canvas);
		controller.cardCount = Label("CardCountText", header);
		GameObject headerButtons = Obj("HeaderButtonsPanel", header);
		// SearchPanelAnimator gets the game objects of both header buttons, while each button's
		// click still goes to the controller's own collapse or expand method.
		SearchPanelAnimator(canvas, Button("CollapseButton", headerButtons, controller, "onCollapseClick").gameObject,
			Button("ExpandButton", headerButtons, controller, "onExpandClick").gameObject);

		// Filters: a toggle's hidden label is the value it filters by.
		GameObject filters = Obj("FilterPanel", canvas);
		GameObject group = Obj("NumberFilters", filters);
		// Each number toggle passes its own digit, e.g. "3", to toggleNumber, so one handler
		// serves all six.
		foreach (string number in new[] { "0", "1", "2", "3", "4", "5" })
			FilterToggle(number, group, controller, "toggleNumber", number);
		group = Obj("ColorFilters", filters);
		foreach (string color in new[] { "W", "U", "B", "R", "G", "C" })
			FilterToggle(color, group, controller, "toggleColor", color);
		group = Obj("TypeFilters", filters);
		// The toggle is named by the capitalised type, but toggleType receives it lower-cased,
		// e.g. "Creature" becomes "creature".
		foreach (string type in new[] { "Land", "Creature", "Artifact", "Enchantment", "Instant", "Sorcery", "Planeswalker" })
			FilterToggle(type, group, controller, "toggleType", type.ToLowerInvariant());
		GameObject textSearch = Obj("TextSearchPanel", filters);
		InputField search = Input("TextSearchInput", textSearch);
		// Every edit goes to onTextSearchEdit; onEndEdit at 964 fires only when editing ends, so
		// the controller can tell typing from a finished search.
		StandIn.Bind(search.onValueChanged, controller, "onTextSearchEdit", search.gameObject);
		StandIn.Bind(search.onEndEdit, controller, "onTextSearch", search.gameObject);
		// The clear button passes the search field's object to onTextSearchClear and starts
		// hidden; the controller keeps it in clearTextButton.
		controller.clearTextButton = Button("ClearTextButton", textSearch, controller, "onTextSearchClear", search.gameObject).gameObject;
		controller.clearTextButton.SetActive(false);

		// The search list; its scroll bar moves the list, and a scroll near the bottom loads a page.
		ScrollRect cardScroll = Add<ScrollRect>("CardListScroll", canvas);
		// The ScrollRect is passed along with each change, so onScrollValueChanged can read the
		// list's position.
		StandIn.Bind(cardScroll.onValueChanged, controller, "onScrollValueChanged", cardScroll);
		controller.cardListContainer = Obj("CardListContainer", cardScroll.gameObject);
		// The scroll bar's value goes into the ScrollRect's verticalNormalizedPosition through its
		// setter, bound by its method name.
		StandIn.Bind(Slider("Scrollbar", cardScroll.gameObject, 0, 1, 1).onValueChanged, cardScroll, "set_verticalNormalizedPosition");

		// The deck: its name, counts and the list with a header per card type.
		GameObject deckPanel = Obj("DeckPanel", canvas);
		controller.deckNameText = Input("DeckNameInput", deckPanel);
		// The deck name is taken only when editing ends, not on each keystroke.
		StandIn.Bind(controller.deckNameText.onEndEdit, controller, "onDeckNameEdit");
		controller.deckCardCount = Label("DeckCardCountText", deckPanel);
		controller.deckContainer = Obj("DeckContainer", Add<ScrollRect>("DeckScroll", deckPanel).gameObject);
		// One header prefab holds a TypeText and a CountText label, both found by name in its
		// copies.
		controller.cardListHeaderPrefab = StandIn.MakePrefab("CardListHeader", root => {
			Label("TypeText", root);
			Label("CountText", root);
		});
		controller.cardPrefab = CardTile();

		controller.buttonsPanel = Obj("ButtonsPanel", canvas);
		// The bottom buttons panel gets an AspectRatioGroup, and its collection button toggles the
		// card search.
		controller.buttonsPanel.AddComponent<AspectRatioGroup>();
		Button("CollectionButton", controller.buttonsPanel, controller, "toggleCardSearch");

		GameObject top = Obj("TopPanel", canvas);
		controller.menuButton = Button("MenuButton", top, controller, "onMenuOpenClick").gameObject;
		// The Home button also gets a BackButtonController besides its switchtoHomeScene click.
		Button("HomeButton", top, controller, "switchtoHomeScene").gameObject.AddComponent<BackButtonController>();

		// The menu, and in it the import panel.
		controller.menuContainerPanel = Obj("MenuContainerPanel", canvas);
		GameObject menu = Obj("MenuPanel", controller.menuContainerPanel);
		Button("ImportDeckButton", menu, controller, "onImportDeckClick");
		Button("AllToSideboardButton", menu, controller, "onAllToSideboardSelect");
		Button("RandomDeckButton", menu, controller, "OnRandomDeckClick");
		Button("NewDeckButton", menu, controller, "createNewDeck");
		Button("DeleteButton", menu, controller, "onDeleteClick");
		Button("CloseMenuButton", menu, controller, "onMenuCloseClick");
		// The import panel is a child of the menu container, so hiding the container hides it too.
		controller.importPanel = Obj("ImportPanel", controller.menuContainerPanel);
		GameObject textLayout = Obj("textLayoutPanel", controller.importPanel);
		Label("MessageText", Add<LayoutElementExtras>("MessagePanel", textLayout).gameObject);
		controller.importTextField = Input("ImportTextField", textLayout);
		// The import field gets a copy context menu built from its own ContextMenu prefab.
		controller.importTextField.gameObject.AddComponent<CopyMenuController>().prefab = StandIn.MakePrefab("ContextMenu", root => root.AddComponent<ContextMenu>()).GetComponent<ContextMenu>();
		controller.AddedCardsPanel = Add<LayoutElementExtras>("AddedCardsPanel", controller.importPanel).gameObject;
		controller.addedcardsText = Label("AddedCardsText", controller.AddedCardsPanel);
		Button("UpdateButton", controller.importPanel, controller, "onSaveDeckClick");
		Button("ImportAddButton", controller.importPanel, controller, "onImportAddClick");
		controller.clipBoardButton = Button("PasteButton", controller.importPanel, controller, "PasteFromClipboard").gameObject;
		// The copy button passes the import field itself to CopyToClipboard.
		Button("CopyButton", controller.importPanel, controller, "CopyToClipboard", controller.importTextField);
		Button("ClearButton", controller.importPanel, controller, "ClearImportTextField");
		// Closing the import panel calls the same onImportDeckClick as the menu's import button.
		Button("CloseImportButton", controller.importPanel, controller, "onImportDeckClick");
		// The import panel is hidden on its own as well, so showing the container later shows the
		// menu without it.
		controller.importPanel.SetActive(false);
		controller.menuContainerPanel.SetActive(false);

		DeckBuilderPanels(canvas, controller);
		Extras("DeckBuilder", canvas);
	}

	/// <summary>A card tile: texts, colour slots and buttons bound to its own CardPrefabController.</summary>
	static GameObject CardTile()
	{
		// The tile's buttons are bound to its own CardPrefabController, not to the deck builder's
		// controller.
		return StandIn.MakePrefab("CardPrefab", root => {
			root.AddComponent<Image>();
			CardPrefabController tile = root.AddComponent<CardPrefabController>();
			tile.cardManaCostText = Label("CountText", root);
			tile.cardNameText = Label("NameText", root);
			tile.cardTypeText = Label("TypeText", root);
			tile.cardPowerToughnessText = Label("PowerToughnessText", root);
			tile.cardDescriptionText = Label("DescriptionText", root);
			tile.cardColorPanel = ColorPanel("ColorPanel", root);
			tile.addButton = Button("AddButton", root, tile, "onAddClick").gameObject;
			tile.removeButton = Button("RemoveButton", root, tile, "onRemoveClick").gameObject;
			tile.addToSideboardButton = Button("AddToSideboardButton", root, tile, "onAddToSideboardClick").gameObject;
			tile.removeFromSideboardButton = Button("RemoveFromSideboardButton", root, tile, "onRemoveFromSideboardClick").gameObject;
			Button("InfoButton", root, tile, "onInfoClick");
			// A new tile shows only its add and info buttons; the remove and sideboard buttons
			// start hidden.
			tile.removeButton.SetActive(false);
			tile.addToSideboardButton.SetActive(false);
			tile.removeFromSideboardButton.SetActive(false);
		});
	}
}
