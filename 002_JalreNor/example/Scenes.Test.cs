// The host's developer scenes: "TestScene" (TestSceneController, also loaded as an overlay by F7) and
// "CardLayout" (CardLayoutManager laying out a deck list in CompactCardPanel rows), with the cosmetic
// scripts they hold.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Unlike the canvas-only scenes, this scene makes its own camera at the root.
	/// </summary>
	static void TestScene()
	{
		GameObject camera = Obj("Main Camera", null);
		camera.AddComponent<Camera>();
		// Loaded as an overlay over a scene with its own camera, this one goes.
		camera.AddComponent<GameObjectDisabler>().disableIfDulicateCamera = true;

		GameObject canvas = Canvas("TestScene");
		// The back key leads to "Home".
		canvas.AddComponent<BackButtonController>().sceneName = "Home";
		// Apart from the canvas, so that F7 finds it while the overlay is closed.
		TestSceneController test = new GameObject("TestSceneController").AddComponent<TestSceneController>();
		// The controller holds the Canvas component, not the canvas GameObject.
		test.testCanvas = canvas.GetComponent<Canvas>();

		// The title resizes for best fit and carries a OneTimeFontAdjustment. The subtitle's
		// adjustment takes the title as its referenceText.
		Text title = Label("Title", canvas, "Test Scene");
		title.resizeTextForBestFit = true;
		title.gameObject.AddComponent<OneTimeFontAdjustment>();
		Label("Subtitle", canvas, "scenes, ranks, logs and generated decks").gameObject.AddComponent<OneTimeFontAdjustment>().referenceText = title;

		GameObject select = Obj("SelectPanel", canvas);
		// Both dropdowns are made with no options. Only the scene dropdown is stored in a field;
		// the rank dropdown exists only through its binding.
		test.sceneDropDown = Dropdown("SceneDropdown", select);
		StandIn.Bind(test.sceneDropDown.onValueChanged, test, "OnSceneDropDown");
		StandIn.Bind(Dropdown("RankDropdown", select).onValueChanged, test, "OnRanksDropDown");
		AspectRatioGroup selectGroup = select.AddComponent<AspectRatioGroup>();
		selectGroup.aspectRatio = 2f;
		// The select group has an aspect ratio of 2 and a spaceing of 0.1.
		selectGroup.spaceing = 0.1f;

		GameObject resolution = Obj("ResolutionPanel", canvas);
		// Width and Height are not kept in any field. They exist only as named children of
		// ResolutionPanel.
		Input("Width", resolution);
		Input("Height", resolution);
		Button("SetResolutionButton", resolution, test, "setResolutionFromInputFields");
		resolution.AddComponent<HorizontalAnchorGroup>().spaceing = 0.02f;

		GameObject log = Obj("LogPanel", canvas);
		// The log panel's OverlayScreenControler starts active. Its text's font follows the title
		// through FontAdjustmentPerReference.
		log.AddComponent<OverlayScreenControler>().startActive = true;
		test.TextWidgit = Label("LogText", log);
		test.TextWidgit.gameObject.AddComponent<FontAdjustmentPerReference>().reference = title;

		GameObject buttons = Obj("Buttons", canvas);
		Button("LaunchArgumentsButton", buttons, test, "LoglaunchArguments");
		Button("ThinkSettingsButton", buttons, test, "setThinkSettingsWidgit");
		Button("ClearLogButton", buttons, test, "clearLog");
		Button("EffectTestButton", buttons, test, "onTestClick");
		Button("TimeTestButton", buttons, test, "timeTest");
		Button("DeckListButton", buttons, test, "SetDeckList");
		Button("RandomDeckButton", buttons, test, "setProcedurallyGeneratedDeck");
		Button("FlatDeckButton", buttons, test, "setProcedurallyGeneratedDeckFlat");
		Button("TestValuesDeckButton", buttons, test, "setProcedurallyGeneratedDeckFromTestValues");
		Button("TestSomethingButton", buttons, test, "Testsomething");
		Button("ClearPrefsButton", buttons, test, "ClearPrefs");
		// CloseButton deactivates only the canvas. TestSceneController lives on its own object and
		// stays active.
		Button("CloseButton", buttons, canvas, "SetActive", false);
		buttons.AddComponent<HorizontalAnchorGroup>();

		// The inspector's test values: filters for the deck list, curves and ratios for the generators.
		test.filtermodeOne = FilterMode.AtleastOne;
		// The deck-list filter is red and green creatures with FilterMode.AtleastOne. IntArryOne
		// has five entries summing to 8, and IntArryTwo has four summing to 3.
		test.filterColors = new[] { Constants.Card.Color.R, Constants.Card.Color.G };
		test.filterTypes = new[] { Constants.Card.Type.creature };
		test.IntArryOne = new[] { 0, 2, 3, 2, 1 };
		test.IntArryTwo = new[] { 0, 1, 1, 1 };
		test.IntOne = 40;
		test.floatOne = 0.4f;
		test.floatTwo = 0.35f;
		// The layout panel's return value is not needed here.
		CardLayoutPanel(canvas);
		// Extras maps "TestScene" to ContextMenus. That adds ExampleMenu and the two cubes, each
		// with its menu prefab.
		Extras("TestScene", canvas);
	}

	static void CardLayout()
	{
		GameObject camera = Obj("Main Camera", null);
		camera.AddComponent<Camera>();
		// This scene makes its own EventSystem and adds DragCorrection to it. StickyBG receives
		// the camera's transform.
		GameObject events = Obj("EventSystem", null);
		events.AddComponent<EventSystem>();
		events.AddComponent<DragCorrection>();
		Obj("Background", null).AddComponent<StickyBG>().cameraTransform = camera.transform;
		Obj("Prop", null).AddComponent<PropManager>();

		GameObject canvas = Canvas("CardLayout");
		canvas.AddComponent<BackButtonController>().sceneName = "TestScene";
		canvas.AddComponent<GestureController>();
		// The list has 32 cards before its empty line (4+4+4+3+2+8+7) and 2 after it.
		CardLayoutManager layout = CardLayoutPanel(canvas);
		layout.cardListText = "4 Fanatical Firebrand\n4 Longtusk Cub\n4 Lightning Strike\n3 Regisaur Alpha\n2 Glorybringer\n"
			+ "8 Mountain\n7 Forest\n\n2 Magma Spray";
		// One click carries two bindings. loadCardListText is bound first and UpdateLayout second.
		StandIn.Bind(Button("LayoutButton", canvas, layout, "loadCardListText").onClick, layout, "UpdateLayout");

		// The overlay root holds two child cameras, FG and BG, beside its OverlayParticleManager.
		GameObject overlay = Obj("ParticleOverlay", null);
		overlay.AddComponent<OverlayParticleManager>();
		Add<Camera>("ParticleCamera FG", overlay);
		Add<Camera>("ParticleCamera BG", overlay);
		ParticleMover mover = Add<ParticleMover>("Highlight", canvas);
		mover.psPrefab = StandIn.MakePrefab("Sparks", root => root.AddComponent<ParticleSystem>());
		mover.ContinuousEffectWait = 1f;
		// The effect is a new UnityEvent with two bindings, setCircle(true) then moveCircle(1f).
		// ContinuousEffectWait is 1.
		mover.effect = new UnityEngine.Events.UnityEvent();
		StandIn.Bind(mover.effect, mover, "setCircle", true);
		StandIn.Bind(mover.effect, mover, "moveCircle", 1f);
		// Extras has no case for "CardLayout".
		Extras("CardLayout", canvas);
	}

	/// <summary>A CardLayoutManager laying its cards out by cost in columns of CompactCardPanel rows.</summary>
	static CardLayoutManager CardLayoutPanel(GameObject parent)
	{
		CardLayoutManager layout = Add<CardLayoutManager>("CardLayoutPanel", parent);
		// Cards are laid out in eight columns of at most ten each, stacked by curve.
		layout.NumberOfColumns = 8;
		layout.MaxCardsinColumn = 10;
		layout.currentStackMode = CardLayoutManager.StackMode.Curve;
		layout.CardPrefab = StandIn.MakePrefab("CompactCardPanel", root => {
			root.AddComponent<CompactCardPanel>();
			GameObject panel = Add<Image>("Panel", root).gameObject;
			Label("NameText", panel);
			Label("TypeText", panel);
			GameObject colors = Obj("CardColorPanel", panel);
			// Unlike ColorPanel's five slots, each compact card has six Mana slots. Each slot
			// holds an Image, a LayoutElementExtras and a Text child.
			for (int i = 0; i < 6; i++) {
				Image slot = Add<Image>("Mana" + i, colors);
				slot.gameObject.AddComponent<LayoutElementExtras>();
				Label("Text", slot.gameObject);
			}
		});
		// CardLayout uses the returned manager to set cardListText and bind its button. TestScene
		// ignores it.
		return layout;
	}
}
