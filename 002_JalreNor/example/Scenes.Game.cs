// The scenes over the engine's own deck store (GameData.deckList and currentDeckId): the GamePlay deck
// screen, the step-through battle and the stats screen. No script names them: the app reaches them by
// buttons bound to GCSceneManager.switchScene and by BackButtonController.sceneName, with the names
// given here.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Register passes these three names to StandIn.RegisterScene, and the same values are bound
	/// below into switchScene buttons and BackButtonController.sceneName, so changing one changes
	/// every place those buttons lead.
	/// </summary>
	public const string GamePlayScene = "GamePlay", BattleScene = "BattleScene", StatsScene = "StatsScene";

	/// <summary>The deck screen: card search on the left, the current deck on the right, a menu to the other scenes.</summary>
	static void GamePlay()
	{
		// Canvas adds the GCSceneManager that the menu buttons bind to, so it has to run before
		// the GetComponent call that fetches it.
		GameObject canvas = Canvas(GamePlayScene);
		CardInfoPanel(canvas);
		GCSceneManager scenes = canvas.GetComponent<GCSceneManager>();
		// Back from the deck screen always goes to "Home", a literal that must match the key
		// Register gives that scene.
		canvas.AddComponent<BackButtonController>().sceneName = "Home";
		// The controller's own object runs the search panel's animations and is what the card tiles are given.
		GamePlayController game = canvas.AddComponent<GamePlayController>();

		// Gets five toggles named "1" to "5". Each hidden label holds its number as text; for
		// example, i = 3 gives a toggle "3" whose label reads "3". Each toggle passes its own
		// GameObject to toggleNumber.
		GameObject search = Obj("CardSearch", canvas);
		GameObject numbers = Obj("NumberFilters", search);
		for (int i = 1; i <= 5; i++)
			FilterToggle(i.ToString(), numbers, game, "toggleNumber", i.ToString());
		// Six colour toggles, W, U, B, R, G and C. Each hands its toggle object, whose hidden
		// label holds the letter, to toggleColor.
		GameObject colors = Obj("ColorFilters", search);
		foreach (string color in new[] { "W", "U", "B", "R", "G", "C" })
			FilterToggle(color, colors, game, "toggleColor", color);
		// Seven card-type toggles. Their hidden labels hold the lower-case type names.
		GameObject types = Obj("TypeFilters", search);
		foreach (string type in new[] { "land", "creature", "artifact", "enchantment", "instant", "sorcery", "planeswalker" })
			FilterToggle(type, types, game, "toggleType", type);
		// The field gets two bindings. onTextSearchEdit runs as the text changes and onTextSearch
		// runs when editing ends. Both receive the field's GameObject as their argument.
		InputField text = Input("SearchInput", search);
		StandIn.Bind(text.onValueChanged, game, "onTextSearchEdit", text.gameObject);
		StandIn.Bind(text.onEndEdit, game, "onTextSearch", text.gameObject);
		// The clear button starts hidden. Only the controller, which holds it in clearTextButton,
		// can show it again.
		game.clearTextButton = Button("ClearTextButton", search, game, "onTextSearchClear", text.gameObject).gameObject;
		game.clearTextButton.SetActive(false);
		game.cardCount = Label("CardCount", search);
		// The scroll handler receives the ScrollRect itself. The card tiles go into Cards, a child
		// of that ScrollRect.
		ScrollRect cardScroll = Add<ScrollRect>("CardList", search);
		StandIn.Bind(cardScroll.onValueChanged, game, "onScrollValueChanged", cardScroll);
		game.cardListContainer = Obj("Cards", cardScroll.gameObject);
		// The list's scroll bar: 1 is the top, 0 the bottom, where the next page loads.
		StandIn.Bind(Slider("CardScroll", search, 0, 1, 1).onValueChanged, cardScroll, "set_verticalNormalizedPosition");
		// The deck builder's card tile (Scenes.DeckBuilder.cs); its Info button opens the card info panel.
		game.cardPrefab = CardTile();

		// Both header buttons exist before the animator is made. The animator takes them as
		// arguments and hides ExpandButton, so only Collapse shows while the panel starts in
		// DefaultOpen.
		SearchPanelAnimator(canvas, Button("CollapseButton", canvas, game, "onCollapseClick").gameObject,
			Button("ExpandButton", canvas, game, "onExpandClick").gameObject);
		// The placeholder label is a child of the deck-name input. onDeckNameEdit is bound with no
		// argument.
		game.deckNameText = Input("DeckNameInput", canvas);
		game.deckNamePlaceholderText = Label("Placeholder", game.deckNameText.gameObject);
		StandIn.Bind(game.deckNameText.onEndEdit, game, "onDeckNameEdit");
		game.deckCardCount = Label("DeckCount", canvas);
		// Deck rows go into Deck, a child of the DeckList ScrollRect.
		game.deckContainer = Obj("Deck", Add<ScrollRect>("DeckList", canvas).gameObject);
		// Each header made from this prefab has a TypeText label and a CountText label.
		game.cardListHeaderPrefab = StandIn.MakePrefab("CardListHeader", root => {
			Label("TypeText", root);
			Label("CountText", root);
		});

		// The menu panel sits inside a container that starts inactive. MenuButton reaches it
		// through onMenuOpenClick.
		game.menuButton = Button("MenuButton", canvas, game, "onMenuOpenClick").gameObject;
		game.menuContainerPanel = Obj("MenuContainer", canvas);
		GameObject menu = Obj("MenuPanel", game.menuContainerPanel);
		Button("RenameButton", menu, game, "onDeckNameSelect");
		// Battle, Stats and Home call switchScene with a scene name. Each name must equal a key
		// passed to RegisterScene.
		Button("BattleButton", menu, scenes, "switchScene", BattleScene);
		Button("StatsButton", menu, scenes, "switchScene", StatsScene);
		Button("HomeButton", menu, scenes, "switchScene", "Home");
		Button("CloseButton", menu, game, "onMenuCloseClick");
		game.menuContainerPanel.SetActive(false);
		// The Extras switch has no case for this scene's name, so this call adds no objects.
		Extras(GamePlayScene, canvas);
	}

	/// <summary>A step-through game of the current deck: zones, counts, texts and the step buttons.</summary>
	static void Battle()
	{
		GameObject canvas = Canvas(BattleScene);
		// The back key leads to the deck screen. The BackButton below instead calls
		// switchToLastScene.
		canvas.AddComponent<BackButtonController>().sceneName = GamePlayScene;
		BattleSceneController battle = canvas.AddComponent<BattleSceneController>();
		battle.phaseStatusLog = Label("PhaseText", canvas);
		battle.actionText = Label("ActionText", canvas);
		battle.lifeCount = Label("LifeCount", canvas);
		battle.manaCount = Label("ManaCount", canvas);
		battle.libraryCardCount = Label("LibraryCount", canvas);
		battle.handCount = Label("HandCount", canvas);
		battle.handContainer = Obj("Hand", canvas);
		battle.battlefieldCount = Label("BattlefieldCount", canvas);
		battle.battlefieldContainer = Obj("Battlefield", canvas);
		battle.graveyardCount = Label("GraveyardCount", canvas);
		battle.graveyardContainer = Obj("Graveyard", canvas);
		// The log text sits inside a Log ScrollRect.
		battle.cardStatusLog = Label("LogText", Add<ScrollRect>("Log", canvas).gameObject);
		// Each card made from this prefab gets its own controller. Its texts, a five-slot colour
		// panel and a "TAPPED" label are wired to that controller, and a click on the card's root
		// Button calls the card's onClick.
		battle.gameCardPrefab = StandIn.MakePrefab("GameCard", root => {
			GameCardPrefabController card = root.AddComponent<GameCardPrefabController>();
			card.cardManaCostText = Label("ManaCostText", root);
			card.cardNameText = Label("NameText", root);
			card.cardTypeText = Label("TypeText", root);
			card.cardPowerToughnessText = Label("PowerToughnessText", root);
			card.cardDescriptionText = Label("DescriptionText", root);
			card.cardColorPanel = ColorPanel("ColorPanel", root);
			card.tapImage = Label("Tapped", root, "TAPPED").gameObject;
			StandIn.Bind(root.AddComponent<Button>().onClick, card, "onClick");
		});
		Button("NextStepButton", canvas, battle, "nextStepClick");
		Button("FastForwardButton", canvas, battle, "fastForwardClick");
		Button("StopButton", canvas, battle, "stopClick");
		Button("NextPhaseButton", canvas, battle, "onNextPhaseClick");
		Button("DrawButton", canvas, battle, "onDrawClick");
		Button("PlayLandButton", canvas, battle, "onPlayLand");
		Button("CastCardButton", canvas, battle, "onCastCard");
		// This returns to whichever scene came before, through the canvas's GCSceneManager.
		Button("BackButton", canvas, canvas.GetComponent<GCSceneManager>(), "switchToLastScene");
		Extras(BattleScene, canvas);
	}

	/// <summary>The stats screen: turn counts, the mana tune with its settings, and the pasted deck list.</summary>
	static void Stats()
	{
		GameObject canvas = Canvas(StatsScene);
		canvas.AddComponent<BackButtonController>().sceneName = GamePlayScene;
		// The stats controller is added to the canvas. Every widget below is stored in one of its
		// fields.
		StatsSceneController stats = canvas.AddComponent<StatsSceneController>();
		stats.statsText = Label("StatsText", canvas);
		stats.decklistText = Input("DecklistInput", canvas);
		stats.decklistTextByID = Input("DecklistByIdInput", canvas);
		// The loading bar starts hidden. Its Fill image is stored separately as loadingBarImage.
		stats.loadingBar = Obj("LoadingBar", canvas);
		stats.loadingBarImage = Add<Image>("Fill", stats.loadingBar);
		stats.loadingBar.SetActive(false);
		stats.thinkingLevelText = Label("ThinkText", canvas);
		// Slider sets the starting value (10 of 0 to 60) before Bind runs. The initial value
		// therefore does not reach SetSliderValue_ThinkTime through this binding. The same order
		// holds for the game-turns slider (1 to 15, starting at 8) and the colour-greed slider (0
		// to 6, starting at 2).
		stats.thinkingLevel = Slider("ThinkSlider", canvas, 0, 60, 10);
		StandIn.Bind(stats.thinkingLevel.onValueChanged, stats, "SetSliderValue_ThinkTime");
		stats.gameTurnsText = Label("GameTurnsText", canvas);
		stats.gameTurnsSlider = Slider("GameTurnsSlider", canvas, 1, 15, 8);
		StandIn.Bind(stats.gameTurnsSlider.onValueChanged, stats, "SetSliderValue_GameTurns");
		stats.colorGreedText = Label("ColorGreedText", canvas);
		stats.colorGreedPenaltySlider = Slider("ColorGreedSlider", canvas, 0, 6, 2);
		StandIn.Bind(stats.colorGreedPenaltySlider.onValueChanged, stats, "SetSliderValue_ColorGreedPenalty");
		// These three toggles get no handler. Curve and Drops start on and Battle starts off.
		stats.toggleCurve = Toggle("CurveToggle", canvas, null, null, isOn: true);
		stats.toggleBattle = Toggle("BattleToggle", canvas, null, null);
		stats.toggleDrops = Toggle("DropsToggle", canvas, null, null, isOn: true);
		stats.myDeckSizeDropdown = Dropdown("DeckSizeDropdown", canvas, "30", "40", "60", "100");
		// Index 1 selects "40", because index 0 is "30".
		stats.myDeckSizeDropdown.value = 1;
		Button("StartButton", canvas, stats, "startClick");
		// The mana-tune and back buttons are kept in fields, so the controller can reach them
		// after setup.
		stats.buttonManaTune = Button("ManaTuneButton", canvas, stats, "startClickManaTune");
		Button("SaveDecklistButton", canvas, stats, "startClickDecklistSave");
		stats.buttonHomeNav = Button("BackButton", canvas, canvas.GetComponent<GCSceneManager>(), "switchToLastScene");
		// Extras has no case for this scene's name.
		Extras(StatsScene, canvas);
	}
}
