// The store, settings, dialog, tooltip and context-menu objects of the app's scenes, with the references
// and bindings a scene file would give them.
using JalreNor;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void Extras(string scene, GameObject canvas)
	{
		switch (scene) {
		case "Home":
			Store(canvas);
			HomeDialogs(canvas);
			break;
		case "DeckBuilder":
			Tooltips(canvas);
			break;
		case "TestScene":
			ContextMenus(canvas);
			break;
		}
	}

	/// <summary>
	/// The store button and the store dialog it opens: the remove-ads item (its price, and a tap buying it),
	/// restoring purchases through the persistent GCStoreManager, and closing.
	/// </summary>
	static void Store(GameObject canvas)
	{
		GameObject panel = Obj("StorePanel", canvas);
		StoreDialogManager dialog = panel.AddComponent<StoreDialogManager>();
		GameObject item = Obj("RemoveAdsItem", panel);
		StoreItemManager manager = item.AddComponent<StoreItemManager>();
		manager.itemKey = ItemCategory.monthly_subscription;
		Label("ItemNameText", item, "Remove Ads");
		Label("ItemPriceText", item);
		Button("BuyButton", item, manager, "onClick");
		Button("RestoreButton", panel, Object.FindObjectOfType<GCStoreManager>(), "restoreTransactions");
		StandIn.Bind(Button("CloseButton", panel, dialog, "hideDialog").onClick, panel, "SetActive", false);
		panel.SetActive(false);

		Button open = Button("StoreButton", canvas, null, null);
		StandIn.Bind(open.onClick, open.gameObject.AddComponent<StoreButton>(), "onClick");
		StandIn.Bind(open.onClick, panel, "SetActive", true);
	}

	/// <summary>
	/// The settings panel; the key events that count towards the rate and ad dialogs and the waiting
	/// overlay, bound to the canvas's GCSceneManager; a help dialog (DialogController) and its button.
	/// </summary>
	static void HomeDialogs(GameObject canvas)
	{
		GameObject settingsPanel = Obj("SettingsPanel", canvas);
		SettingsManager settings = settingsPanel.AddComponent<SettingsManager>();
		settings.soundOn = Button("SoundOnButton", settingsPanel, settings, "toggleSound").gameObject;
		settings.soundOff = Button("SoundOffButton", settingsPanel, settings, "toggleSound").gameObject;
		settings.languageButtonText = Button("LanguageButton", settingsPanel, null, null).GetComponentInChildren<Text>();

		GCSceneManager scene = canvas.GetComponent<GCSceneManager>();
		GameObject events = Obj("KeyEvents", canvas);
		Button("RatingEventButton", events, scene, "ratingEvent");
		Button("AdEventButton", events, scene, "adEvent");
		Button("ShowWaitingButton", events, scene, "showWaiting");
		Button("HideWaitingButton", events, scene, "hideWaiting");

		GameObject help = Obj("HelpDialog", canvas);
		DialogController dialog = help.AddComponent<DialogController>();
		dialog.message = "Build a deck here, then let the deck builder score and tune it.";
		Label("MessageText", help);
		StandIn.Bind(Button("OkButton", help, dialog, "okClicked").onClick, dialog, "hideDialog");
		StandIn.Bind(Button("CancelButton", help, dialog, "cancelClicked").onClick, dialog, "hideDialog");
		Button("HelpButton", canvas, dialog, "showDialog");
	}

	/// <summary>
	/// The tooltip kit: its manager, tooltips on the simulation and menu buttons in one style, and a
	/// button closing them all.
	/// </summary>
	static void Tooltips(GameObject canvas)
	{
		Add<TooltipManager>("TooltipManager", canvas);
		TooltipStyle style = StandIn.MakePrefab("Tooltip", root => {
			root.AddComponent<Image>();
			TooltipStyle s = root.AddComponent<TooltipStyle>();
			s.tipOffset = 10;
			s.mainTextContainer = Add<LayoutElement>("TextContainer", root);
			Label("Text", s.mainTextContainer.gameObject);
		}).GetComponent<TooltipStyle>();
		Tip(canvas, "ButtonsPanel/ScoreButton", "Plays games of the deck and scores it.", TipPosition.TopMiddle, style);
		Tip(canvas, "ButtonsPanel/ThinkButton", "Swaps cards with the sideboard to improve the deck.", TipPosition.TopRightCorner, style);
		Tip(canvas, "ButtonsPanel/ManaTuneButton", "Tunes the deck's lands.", TipPosition.TopLeftCorner, style);
		Tip(canvas, "TopPanel/MenuButton", "Import, random deck, delete.", TipPosition.BottomLeftCorner, style);
		Add<Button>("CloseTooltipsButton", canvas).gameObject.AddComponent<CloseAllTooltips>();
	}

	static void Tip(GameObject canvas, string path, string text, TipPosition position, TooltipStyle style)
	{
		Transform target = canvas.transform;
		foreach (string name in path.Split('/'))
			target = target == null ? null : target.Find(name);
		if (target == null)
			return;
		TooltipTrigger trigger = target.gameObject.AddComponent<TooltipTrigger>();
		trigger.text = text;
		trigger.tipPosition = position;
		trigger.tooltipStyle = style;
	}

	/// <summary>
	/// The context-menu demos: ExampleMenu's menus open on a right click; the two cubes (scene objects with
	/// colliders) open theirs on the canvas when pressed.
	/// </summary>
	static void ContextMenus(GameObject canvas)
	{
		Add<ExampleMenu>("ContextMenus", canvas).prefab = MenuPrefab("Menu");
		foreach (string side in new[] { "Left", "Right" }) {
			GameObject cube = Obj(side + "Cube", null);
			cube.AddComponent<Collider>();
			if (side == "Left") {
				LeftCubeMenu left = cube.AddComponent<LeftCubeMenu>();
				left.uiCanvasTransform = canvas.transform;
				left.menuPrefab = MenuPrefab("LeftCubeMenu");
			} else {
				RightCubeMenu right = cube.AddComponent<RightCubeMenu>();
				right.uiCanvasTransform = canvas.transform;
				right.menuPrefab = MenuPrefab("RightCubeMenu");
			}
		}
	}

	static ContextMenu MenuPrefab(string name)
	{
		return StandIn.MakePrefab(name, root => root.AddComponent<ContextMenu>()).GetComponent<ContextMenu>();
	}
}
