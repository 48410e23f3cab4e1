/*
 * Drives the example's Home, DeckBuilder and TestScene interfaces through App's Do commands
 * (click, key, hover, mouse, type, frames). It checks the results through Show, Find, PlayerPrefs,
 * the game data and a captured log. A field initializer clears the store's static billing fields
 * before App's constructor starts the app. The constructor body then points StandIn.Log at log, so
 * tests can assert on what the app logs. Dispose puts the log back, resets the device type and
 * then runs App's own teardown.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The store, dialogs, tooltips and context menus, as the example's scenes join them.</summary>
public class StoreDialogTests : App, IDisposable
{
	/// <summary>
	/// These are path prefixes that are joined to child names in Do commands and Find; the trailing
	/// slash is part of each.
	/// </summary>
	const string Store = "Canvas/StorePanel/";
	const string Events = "Canvas/KeyEvents/";

	/// <summary>
	/// Holds everything StandIn logs once the constructor runs; oldLog keeps the previous writer so
	/// Dispose can put it back.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	readonly TextWriter oldLog = StandIn.Log;

	// Runs before App starts the app: billing as a fresh process has it (the store keeps its controller in
	// statics).
	readonly bool fresh = FreshBilling();

	/// <summary>
	/// Clears both private static fields by reflection, so the store manager initializes again. It
	/// returns true only so that the call can sit in a field initializer.
	/// </summary>
	static bool FreshBilling()
	{
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(GCStoreManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return true;
	}

	/// <summary>
	/// This runs after App's constructor, so output from starting the app goes to the old writer
	/// and not into log.
	/// </summary>
	public StoreDialogTests()
	{
		StandIn.Log = log;
	}

	/// <summary>
	/// new hides App's Dispose. Because this class lists IDisposable again, calls through the
	/// interface reach this method, which must call base.Dispose.
	/// </summary>
	public new void Dispose()
	{
		StandIn.Log = oldLog;
		// Undoes the Desktop device type that the copy-menu tests set.
		StandIn.DeviceType = DeviceType.Handheld;
		base.Dispose();
	}

	GameData Data()
	{
		return GameStateManagerFactory.instance.getGameData();
	}

	[Fact]
	public void StoreShowsThePriceAndAnUnpaidPurchaseBuysNothing()
	{
		// Both dates are read before the attempt, so the test can show that the declined purchase
		// left them unchanged.
		DateTime expiry = Data().subscriptionExpiryDate, start = Data().subscriptionStartDate;
		Do("click Canvas/StoreButton");
		Assert.Equal("USD $0.99", Find<Text>(Store + "RemoveAdsItem/ItemPriceText").text);
		// No PayNextPurchase was queued, so the purchase is declined, and the store logs the
		// failure that is asserted below.
		Do("click " + Store + "RemoveAdsItem/BuyButton", "click " + Store + "RestoreButton");
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.norvoro.mtgxray.monthly_subscription', PurchaseFailureReason: PaymentDeclined", log.ToString());
		Assert.False(GameStateManagerFactory.instance.isPurchased(ItemCategory.monthly_subscription));
		Assert.Equal(expiry, Data().subscriptionExpiryDate);
		Assert.Equal(start, Data().subscriptionStartDate);
		Do("click " + Store + "CloseButton");
		Assert.DoesNotContain("StorePanel", Show());
	}

	[Fact]
	public void PaidReceiptMovesTheSubscriptionAndHidesTheBoughtItem()
	{
		DateTime expiry = Data().subscriptionExpiryDate;
		// The receipt time is passed as Unix milliseconds in UTC. The stored start is compared in
		// local time within 1 ms, because converting to milliseconds drops the finer ticks.
		DateTime paid = DateTime.UtcNow.AddHours(1);
		BillingStandIn.PayNextPurchase(new DateTimeOffset(paid).ToUnixTimeMilliseconds());
		Do("click Canvas/StoreButton", "click " + Store + "RemoveAdsItem/BuyButton");
		Assert.True(GameStateManagerFactory.instance.isPurchased(ItemCategory.monthly_subscription));
		// Still running: 30 days more from its end; the start is the receipt's purchase time.
		Assert.Equal(expiry.AddDays(30), Data().subscriptionExpiryDate);
		Assert.Equal(paid.ToLocalTime(), Data().subscriptionStartDate, TimeSpan.FromMilliseconds(1));
		// After a paid purchase, the bought item is removed from the store listing.
		Assert.DoesNotContain("RemoveAdsItem", Show());
	}

	[Fact]
	public void DialogButtonsCallBackAndBlockTheSceneMeanwhile()
	{
		GCSceneManager scene = Find<GCSceneManager>("Canvas");
		// answer stays null until a dialog button's callback runs; the DialogManager it receives
		// records which button was pressed.
		DialogManager answer = null;
		scene.showTwoButtonDialog("Delete it?", "Yes", "No", response => answer = response);
		Assert.Contains("MessageText \"Delete it?\"", Show());
		// While the dialog is open, the scene's own buttons are not interactable, and the dialog's
		// buttons must restore them.
		Assert.False(Find<Button>("Canvas/StoreButton").interactable);
		// The path uses the prefab name with (Clone) appended, which is how Instantiate names the
		// copy.
		Do("click Canvas/TwoButtonDialogPreFab(Clone)/SecondButton");
		Assert.True(answer.secondBtn && !answer.firstBtn);
		Assert.True(Find<Button>("Canvas/StoreButton").interactable);
		scene.showOneButtonDialog("Saved.", "OK", response => answer = response);
		Do("click Canvas/OneButtonDialogPreFab(Clone)/FirstButton");
		Assert.True(answer.firstBtn);
		Assert.DoesNotContain("DialogPreFab", Show());
	}

	[Fact]
	public void WaitingOverlayShowsAndHides()
	{
		Do("click " + Events + "ShowWaitingButton");
		Assert.Contains("\"Please wait...\"", Show());
		Do("click " + Events + "HideWaitingButton");
		Assert.DoesNotContain("WaitingPreFab", Show());
	}

	/// <summary>
	/// Each click of RatingEventButton counts one rating event.
	/// </summary>
	void RatingEvents(int count)
	{
		for (int i = 0; i < count; i++)
			Do("click " + Events + "RatingEventButton");
	}

	[Fact]
	public void RateDialogComesEveryEleventhEventUntilNever()
	{
		// One event short of kRatingDialogKeyEventCount shows nothing; the next event reaches the
		// count and opens the dialog.
		RatingEvents(AppSettings.kRatingDialogKeyEventCount - 1);
		Assert.DoesNotContain("RateThisAppDialogPreFab", Show());
		RatingEvents(1);
		Do("click Canvas/RateThisAppDialogPreFab(Clone)/AskLaterButton");
		Assert.DoesNotContain("RateThisAppDialogPreFab", Show());
		// After Ask later, another full count of events brings the dialog back.
		RatingEvents(AppSettings.kRatingDialogKeyEventCount);
		Do("click Canvas/RateThisAppDialogPreFab(Clone)/NeverButton");
		// The default of 1 means the assert also fails if Never stored no key at all.
		Assert.Equal(0, PlayerPrefs.GetInt("show_rating_dialog", 1));
		// With show_rating_dialog at 0, a further full count shows no dialog.
		RatingEvents(AppSettings.kRatingDialogKeyEventCount);
		Assert.DoesNotContain("RateThisAppDialogPreFab", Show());
	}

	[Fact]
	public void RateNowOpensTheStorePage()
	{
		// Primes the counter one short of the count, so that a single event opens the dialog.
		PlayerPrefs.SetInt("rating_event_count", AppSettings.kRatingDialogKeyEventCount - 1);
		RatingEvents(1);
		// The list is cleared after the event, so only URLs opened by Rate now are compared.
		StandIn.OpenedUrls.Clear();
		Do("click Canvas/RateThisAppDialogPreFab(Clone)/RateNowButton");
		Assert.Equal(new[] { "market://details?id=com.example.cardviewer" }, StandIn.OpenedUrls);
		Assert.Equal(0, PlayerPrefs.GetInt("show_rating_dialog", 1));
	}

	[Fact]
	public void AdEventCountsAndAdsAreNeverOffered()
	{
		// Two ad events raise ad_event_count from 0 to 2, yet the ads dialog is never shown.
		Do("click " + Events + "AdEventButton", "click " + Events + "AdEventButton");
		Assert.Equal(2, PlayerPrefs.GetInt("ad_event_count", 0));
		Assert.DoesNotContain("ShowAdsDialogPreFab", Show());
	}

	[Fact]
	public void HelpDialogAndSettingsOnHome()
	{
		// The help dialog is hidden by its offsets rather than by deactivation: offsetMax is
		// non-zero while hidden and zero while shown.
		RectTransform help = Find<RectTransform>("Canvas/HelpDialog");
		Assert.NotEqual(Vector2.zero, help.offsetMax);
		Do("click Canvas/HelpButton");
		Assert.Equal(Vector2.zero, help.offsetMax);
		Do("click Canvas/HelpDialog/OkButton");
		Assert.NotEqual(Vector2.zero, help.offsetMax);
		Assert.Equal("English", Find<Text>("Canvas/SettingsPanel/LanguageButton/Text").text);
	}

	[Fact]
	public void BackClosesADialogElseClicksItsButtonElseGoesToItsScene()
	{
		// New deck, then the menu, then Delete: the delete confirmation is a two-button dialog.
		Do("click Canvas/NewDeckButton", "click Canvas/TopPanel/MenuButton", "click Canvas/MenuContainerPanel/MenuPanel/DeleteButton");
		Assert.Contains("TwoButtonDialogPreFab", Show());
		Do("key Escape");
		Assert.DoesNotContain("TwoButtonDialogPreFab", Show());
		Assert.Contains("scene DeckBuilder", Show());
		// Closed without a choice: the scene's buttons work again.
		Assert.True(Find<Button>("Canvas/TopPanel/MenuButton").interactable);
		// With no dialog open, Escape leaves DeckBuilder for Home; the two frames let the scene
		// load finish.
		Do("key Escape", "frames 2");
		Assert.Contains("scene Home", Show());
		// Escape from TestScene also returns to Home.
		Do("click Canvas/TestSceneButton", "key Escape", "frames 2");
		Assert.Contains("scene Home", Show());
		// On Home back quits (InputManager), and the canvas's BackButtonController asks too.
		Do("key Escape");
		Assert.True(StandIn.QuitRequested);
		Assert.Contains("\"Are you sure you want to quit?\"", Show());
	}

	[Fact]
	public void LoadingSpinnerComesUpHiddenOnASceneSwitch()
	{
		// The button is invoked directly and one frame is run, so the spinner is inspected before
		// the two frames that complete the switch.
		Find<Button>("Canvas/TestSceneButton").onClick.Invoke();
		StandIn.RunFrames(1);
		SpinnerManager spinner = Find<SpinnerManager>("Canvas/LoadingPanelSpinner");
		Assert.False(spinner.spinnerDisplayPanel.activeSelf);
		Do("frames 2");
		Assert.Contains("scene TestScene", Show());
	}

	const string Buttons = "Canvas/ButtonsPanel/";

	[Fact]
	public void TooltipShowsForItsTriggerAndCloseAllClosesIt()
	{
		Do("click Canvas/NewDeckButton");
		// Touch support is on, so hovering follows touch rules: a hover with no target does not
		// close the tooltip.
		Assert.True(JalreNor.TooltipManager.Instance.touchSupport);
		Do("hover " + Buttons + "ScoreButton");
		Assert.Contains("Text \"Plays games of the deck and scores it.\"", Show());
		// TopMiddle: the tooltip's bottom middle sits on the trigger's top middle, less the style's offset.
		Vector3[] trigger = new Vector3[4], tip = new Vector3[4];
		Find<RectTransform>(Buttons + "ScoreButton").GetWorldCorners(trigger);
		Find<RectTransform>("Canvas/Tooltip(Clone)").GetWorldCorners(tip);
		// World corners run bottom-left, top-left, top-right, bottom-right. The middle of the
		// trigger's top edge (corners 1 and 2) must match the middle of the tooltip's bottom edge
		// (corners 0 and 3) in x.
		Assert.Equal((trigger[1].x + trigger[2].x) / 2, (tip[0].x + tip[3].x) / 2, 3);
		// A trigger whose top is at y 500 puts the tooltip's bottom at 490.
		Assert.Equal(trigger[1].y - 10, tip[0].y, 3);
		// A touch leaves as it lifts: the tooltip stays until the trigger is tapped again.
		Do("hover");
		Assert.Contains("Tooltip(Clone)", Show());
		// Hovering the same trigger again closes its tooltip.
		Do("hover " + Buttons + "ScoreButton");
		Assert.DoesNotContain("Tooltip(Clone)", Show());
		// ThinkButton opens a tooltip, and CloseTooltipsButton must close it as well.
		Do("hover " + Buttons + "ThinkButton", "click Canvas/CloseTooltipsButton");
		Assert.DoesNotContain("Tooltip(Clone)", Show());
	}

	[Fact]
	public void TooltipOverflowingOneSideTurnsAwayFromThatSideOnly()
	{
		Do("click Canvas/NewDeckButton");
		// A TopRightCorner tooltip for a trigger at the right edge, half way up: it grows left instead.
		RectTransform think = Find<RectTransform>(Buttons + "ThinkButton");
		// The trigger is moved to 60 px from the right edge at half height, where the usual
		// placement would leave the screen.
		think.position = new Vector3(Screen.width - 60, Screen.height / 2, 0);
		Vector3[] trigger = new Vector3[4], tip = new Vector3[4];
		think.GetWorldCorners(trigger);
		// Hover is called directly with TextWriter.Null, so nothing is printed.
		Program.Hover(think.gameObject, TextWriter.Null);
		Find<RectTransform>("Canvas/Tooltip(Clone)").GetWorldCorners(tip);
		// Every tooltip corner must lie inside the screen.
		Assert.All(tip, c => Assert.True(c.x >= 0 && c.x <= Screen.width && c.y >= 0 && c.y <= Screen.height));
		// The tooltip's right edge is no further right than the trigger's left edge plus 10, and
		// its bottom is no lower than the trigger's top minus 10. It moved sideways but stayed
		// above the trigger.
		Assert.True(tip[3].x <= trigger[1].x + 10 && tip[0].y >= trigger[1].y - 10);
	}

	const string Field = "Canvas/MenuContainerPanel/ImportPanel/textLayoutPanel/ImportTextField";

	[Fact]
	public void CopyMenuCopiesAndPastesThroughTheClipboard()
	{
		// With the Desktop device type, a right click on the field offers the context menu.
		StandIn.DeviceType = DeviceType.Desktop;
		Do("click Canvas/NewDeckButton", "click Canvas/TopPanel/MenuButton", "click Canvas/MenuContainerPanel/MenuPanel/ImportDeckButton");
		// Types the text, right-clicks (mouse 1) and picks Copy; the copied text must land in
		// systemCopyBuffer and the menu must close.
		Do("type " + Field + " 4 Mountain", "mouse 1", "click " + Field + "/ContextMenu(Clone)/Copy");
		Assert.Equal("4 Mountain", GUIUtility.systemCopyBuffer);
		Assert.DoesNotContain("ContextMenu(Clone)", Show());
		// Clear empties the field, so the pasted text can only come from the buffer.
		Do("click Canvas/MenuContainerPanel/ImportPanel/ClearButton", "mouse 1", "click " + Field + "/ContextMenu(Clone)/Paste");
		Assert.Equal("4 Mountain", Find<InputField>(Field).text);
	}

	[Fact]
	public void CopyMenuCopiesOffAndroid()
	{
		StandIn.DeviceType = DeviceType.Desktop;
		// A non-Android platform, so the clipboard is reached through UniClipboard's other path.
		StandIn.Platform = RuntimePlatform.OSXPlayer;
		// UniClipboard picks its board once a process: start with none, as a fresh process here would.
		FieldInfo board = typeof(UniClipboard).GetField("_board", BindingFlags.NonPublic | BindingFlags.Static);
		board.SetValue(null, null);
		// The buffer is emptied first, so the asserted text can only come from this Copy.
		GUIUtility.systemCopyBuffer = "";
		try {
			Do("click Canvas/NewDeckButton", "click Canvas/TopPanel/MenuButton", "click Canvas/MenuContainerPanel/MenuPanel/ImportDeckButton");
			Do("type " + Field + " 4 Mountain", "mouse 1", "click " + Field + "/ContextMenu(Clone)/Copy");
			Assert.Equal("4 Mountain", GUIUtility.systemCopyBuffer);
		} finally {
			// Restored in finally, so later tests run as Android and choose their board afresh.
			StandIn.Platform = RuntimePlatform.Android;
			board.SetValue(null, null);
		}
	}

	[Fact]
	public void ContextMenusOpenAndCallTheirItems()
	{
		Do("click Canvas/TestSceneButton", "mouse 1", "click Canvas/ContextMenus/Menu(Clone)/More");
		// More opens its sub menu beside the main menu.
		Assert.Contains("Sub Option A", Show());
		// Two objects share the name Menu(Clone), so the submenu's item is addressed with #0.
		Do("click Canvas/ContextMenus/Menu(Clone)#0/Sub Option A");
		Assert.DoesNotContain("Menu(Clone)", Show());
		// A left click on each cube opens that cube's own menu, and its Select item handles the
		// click.
		Do("mouse 0 LeftCube", "click Canvas/LeftCubeMenu(Clone)/Select", "mouse 0 RightCube", "click Canvas/RightCubeMenu(Clone)/Select");
		// Each handler writes its name as a line to the log that the constructor captures.
		foreach (string handled in new[] { "More", "Sub Option", "Left Cube", "Right Cube" })
			Assert.Contains(handled + Environment.NewLine, log.ToString());
		Assert.DoesNotContain("CubeMenu(Clone)", Show());
	}
}
