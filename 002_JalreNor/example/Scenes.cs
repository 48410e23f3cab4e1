// The host's scenes: for each scene the app loads, the objects, components and references that its
// scripts look up or bind, as the scene files would give them; and the prefabs Resources.Load asks for.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Registers every scene by name and the prefabs that the scripts load.</summary>
	public static void Register()
	{
		RegisterDialogs();
		StandIn.RegisterScene("Splash", Splash);
		StandIn.RegisterScene("Home", Home);
		StandIn.RegisterScene(GamePlayScene, GamePlay);
		StandIn.RegisterScene(BattleScene, Battle);
		StandIn.RegisterScene(StatsScene, Stats);
		StandIn.RegisterScene("TestScene", TestScene);
		StandIn.RegisterScene("CardLayout", CardLayout);
		StandIn.RegisterScene("DeckBuilder", DeckBuilder);
	}

	/// <summary>Adds the store, dialog, tooltip and menu objects that a scene holds (Scenes.Store.cs).</summary>
	static partial void Extras(string scene, GameObject canvas);

	// ---- building blocks -------------------------------------------------------------------

	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button with a "Text" label, its onClick bound to target's method as a scene binds it.</summary>
	public static Button Button(string name, GameObject parent, UnityEngine.Object target, string method, object argument = null)
	{
		Button button = Add<Button>(name, parent);
		Label("Text", button.gameObject, name);
		if (target != null)
			StandIn.Bind(button.onClick, target, method, argument);
		return button;
	}

	/// <summary>A toggle with a "Label" text; its onValueChanged bound to target's method.</summary>
	public static Toggle Toggle(string name, GameObject parent, UnityEngine.Object target, string method, object argument = null, bool isOn = false)
	{
		Toggle toggle = Add<Toggle>(name, parent);
		toggle.isOn = isOn;
		Label("Label", toggle.gameObject, name);
		if (target != null)
			StandIn.Bind(toggle.onValueChanged, target, method, argument);
		return toggle;
	}

	/// <summary>A filter toggle whose value is its hidden label; it hands its own object to the handler.</summary>
	public static void FilterToggle(string name, GameObject parent, UnityEngine.Object target, string method, string value)
	{
		Toggle toggle = Add<Toggle>(name, parent);
		Label("LabelHidden", toggle.gameObject, value);
		StandIn.Bind(toggle.onValueChanged, target, method, toggle.gameObject);
	}

	/// <summary>An input field with a "Text" child.</summary>
	public static InputField Input(string name, GameObject parent)
	{
		InputField field = Add<InputField>(name, parent);
		Label("Text", field.gameObject);
		return field;
	}

	public static Slider Slider(string name, GameObject parent, float min, float max, float value)
	{
		Slider slider = Add<Slider>(name, parent);
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = value;
		return slider;
	}

	public static Dropdown Dropdown(string name, GameObject parent, params string[] options)
	{
		Dropdown dropdown = Add<Dropdown>(name, parent);
		foreach (string option in options)
			dropdown.options.Add(new Dropdown.OptionData(option));
		return dropdown;
	}

	/// <summary>The scene's "Canvas" root with its GCSceneManager, as every scene of the app has.</summary>
	public static GameObject Canvas(string sceneName)
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GCSceneManager>().sceneName = sceneName;
		return canvas;
	}

	/// <summary>
	/// The search panel's animator on the controller's object: open by default; collapse, expand and
	/// defaultClose move it, and each state shows the header button that leads to the other one.
	/// </summary>
	static void SearchPanelAnimator(GameObject canvas, GameObject collapseButton, GameObject expandButton)
	{
		Animator animator = canvas.AddComponent<Animator>();
		StandIn.SetAnimatorState(animator, "DefaultOpen");
		StandIn.AddAnimatorTransition(animator, "collapse", "Collapsed");
		StandIn.AddAnimatorTransition(animator, "defaultClose", "Collapsed");
		StandIn.AddAnimatorTransition(animator, "expand", "DefaultOpen");
		StandIn.AddAnimatorActive(animator, "DefaultOpen", collapseButton, true);
		StandIn.AddAnimatorActive(animator, "DefaultOpen", expandButton, false);
		StandIn.AddAnimatorActive(animator, "Collapsed", collapseButton, false);
		StandIn.AddAnimatorActive(animator, "Collapsed", expandButton, true);
		expandButton.SetActive(false);
	}

	/// <summary>Five coloured slots (Image with a "Text" child) that show a deck's or card's colours.</summary>
	public static GameObject ColorPanel(string name, GameObject parent)
	{
		GameObject panel = Obj(name, parent);
		for (int i = 0; i < 5; i++)
			Label("Text", Add<Image>("Color" + i, panel).gameObject);
		return panel;
	}

	// ---- prefabs -----------------------------------------------------------------------------

	static void RegisterDialogs()
	{
		foreach (string kind in new[] { "TwoButtonDialogPreFab", "OneButtonDialogPreFab", "WaitingPreFab" })
			StandIn.RegisterResource("UIElements/" + kind, StandIn.MakePrefab(kind, root => {
				root.AddComponent<CanvasGroup>();
				root.AddComponent<Animator>();
				DialogManager dm = root.AddComponent<DialogManager>();
				// The waiting overlay has no buttons: hideWaiting takes it down.
				dm.messageText = Label("MessageText", root, kind == "WaitingPreFab" ? "Please wait..." : "");
				if (kind != "WaitingPreFab")
					dm.firstBtnText = Button("FirstButton", root, dm, "firstButtonClicked").GetComponentInChildren<Text>();
				if (kind == "TwoButtonDialogPreFab")
					dm.secondBtnText = Button("SecondButton", root, dm, "secondButtonClicked").GetComponentInChildren<Text>();
			}));
		StandIn.RegisterResource("UIElements/RateThisAppDialogPreFab", StandIn.MakePrefab("RateThisAppDialogPreFab", root => {
			root.AddComponent<CanvasGroup>();
			root.AddComponent<Animator>();
			RateThisAppDialogManager rate = root.AddComponent<RateThisAppDialogManager>();
			Label("MessageText", root, "Enjoying the app? Please rate it.");
			Button("RateNowButton", root, rate, "rateNow");
			Button("AskLaterButton", root, rate, "askLater");
			Button("NeverButton", root, rate, "neverRate");
		}));
		foreach (string kind in new[] { "LoadingPanelSpinner", "LoadingPanel" })
			StandIn.RegisterResource("Prefabs/" + kind, StandIn.MakePrefab(kind, root => {
				root.AddComponent<SpinnerManager>().spinnerDisplayPanel = Label("Spinner", root, "Loading...").gameObject;
				// Dialogs from resources: their callers close them through the DialogManager.
				root.AddComponent<DialogManager>();
			}));
	}

	// ---- Splash and Home -----------------------------------------------------------------------

	/// <summary>The first scene: the persistent managers come up here, then the splash goes on to Home.</summary>
	static void Splash()
	{
		GameObject canvas = Canvas("Splash");
		canvas.AddComponent<GCSplashController>().nextScene = "Home";
		new GameObject("GameStateManager").AddComponent<GameStateManagerUnity>();
		// The store lists the app's product with its price; it still answers every purchase unpaid.
		UnityEngine.Purchasing.BillingStandIn.ListProduct(StoreInventory.skuBaseString + ItemCategory.monthly_subscription, "$0.99");
		new GameObject("StoreManager").AddComponent<GCStoreManager>();
	}

	static void Home()
	{
		GameObject canvas = Canvas("Home");
		canvas.AddComponent<BackButtonController>();
		HomeSceneController home = canvas.AddComponent<HomeSceneController>();
		home.deckContainerPanel = Obj("DeckContainerPanel", canvas);
		home.deckListContainer = Obj("DeckList", home.deckContainerPanel);
		home.deckListContainer.AddComponent<AspectRatioGroup>();
		home.deckCountText = Label("DeckCountText", canvas);
		home.deckPrefab = StandIn.MakePrefab("DeckPrefab", root => {
			DeckPrefabController deck = root.AddComponent<DeckPrefabController>();
			deck.nameText = Label("NameText", root);
			deck.hiddenIdText = Label("HiddenIdText", root);
			deck.totalDeckCardCount = Label("CountText", root);
			deck.lastModifiedDateText = Label("DateText", root);
			deck.deckColorPanel = ColorPanel("ColorPanel", root);
			Button("ViewDetails", root, deck, "onViewDetailsClick");
		});
		GameObject filters = Obj("ColorFilters", canvas);
		foreach (string color in new[] { "W", "U", "B", "R", "G", "C" })
			FilterToggle(color, filters, home, "onToggleColor", color);
		Button("NewDeckButton", canvas, home, "createNewDeck");
		Button("ImportDeckButton", canvas, home, "ImportNewDeck");
		Button("TestSceneButton", canvas, home, "LoadTestScene");
		Extras("Home", canvas);
	}
}
