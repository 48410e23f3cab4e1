// The deck builder's simulation panels: the score panel and heads-up display, the think settings, the
// notice panel, the loading bar and the simulation buttons, joined to the
// DeckBuilderController as the scene file would join them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the panels under canvas and sets the controller's fields for them; the simulation
	/// buttons go into controller.buttonsPanel, which must be set before this runs.
	/// </summary>
	public static void DeckBuilderPanels(GameObject canvas, DeckBuilderController controller)
	{
		// Score panel: runScore shows it and copies its figures into ScoreText and its two children.
		controller.scorePanel = Obj("ScorePanel", canvas);
		controller.scoreLowerRightGO = Label("ScoreText", controller.scorePanel).gameObject;
		Label("ColorScrew", controller.scoreLowerRightGO);
		Label("DamageToPlayer", controller.scoreLowerRightGO);
		Button("HideScoreButton", controller.scorePanel, controller, "hideScoreDisplay");
		controller.scorePanel.SetActive(false);

		// Heads-up display shown while the optimizer runs: mana curve, figures and loading bar.
		controller.manaCurveBackgroundImg = Add<Image>("HeadsUpDisplay", canvas).gameObject;
		controller.manaCurve = Label("ManaCurveText", Add<Image>("manaTextWhiteBG", controller.manaCurveBackgroundImg).gameObject);
		controller.optSpeed = Label("SpeedText", controller.manaCurveBackgroundImg);
		controller.optCacheSize = Label("CacheSizeText", controller.manaCurveBackgroundImg);
		controller.optDeckScore = Label("DeckScoreText", controller.manaCurveBackgroundImg);
		controller.optDamage2Player = Label("DamageText", controller.manaCurveBackgroundImg);
		controller.optColorScrew = Label("ColorScrewText", controller.manaCurveBackgroundImg);
		controller.loadingBar = Obj("LoadingBar", controller.manaCurveBackgroundImg);
		controller.loadingBarImage = Add<Image>("Fill", controller.loadingBar);
		controller.loadingBarImage.fillAmount = 0;
		controller.manaCurveBackgroundImg.SetActive(false);

		controller.noticePanel = Add<NoticePanelManager>("NoticePanel", canvas);
		Label("Text", controller.noticePanel.gameObject);
		controller.noticePanel.gameObject.SetActive(false);

		ThinkSettingsPanel(canvas, controller);

		GameObject buttons = controller.buttonsPanel;
		Button("ScoreButton", buttons, controller, "startClickScore");
		Button("ThinkButton", buttons, controller, "startClickThink");
		Button("ThinkLimitColorsButton", buttons, controller, "startClickThink_LimitColors");
		Button("ThinkQuickButton", buttons, controller, "startClickThink_quick");
		Button("ManaTuneButton", buttons, controller, "startClickManaTune");
		Button("ManaSimpleButton", buttons, controller, "startClickManaSimple");
		Button("SettingsButton", buttons, controller, "onSettingsClick");
	}

	/// <summary>
	/// The settings panel with its ThinkSettingsManager. It is open when the scene loads: the manager
	/// finds itself and its sliders' labels only on active objects.
	/// </summary>
	static void ThinkSettingsPanel(GameObject canvas, DeckBuilderController controller)
	{
		controller.SettingsPanel = Obj("SettingsPanel", canvas);
		ThinkSettingsManager settings = controller.SettingsPanel.AddComponent<ThinkSettingsManager>();
		GameObject panel = Obj("SettingsPanel", controller.SettingsPanel);
		settings.modeDropDown = Dropdown("ModeDropdown", panel, "Limited", "Standard", "Commander");
		StandIn.Bind(settings.modeDropDown.onValueChanged, settings, "ModeChange");
		settings.EndEarlyToggle = Toggle("EndEarlyToggle", panel, settings, "SetEndThinkEarly");
		GameObject lands = Obj("Lands", panel);
		settings.MinLS = SettingsSlider("MinLands", lands, "Min lands", 0, 40);
		settings.MaxLS = SettingsSlider("MaxLands", lands, "Max lands", 0, 40);
		Pair(lands, settings.MinLS, settings.MaxLS);
		GameObject creatures = Obj("Creatures", panel);
		settings.MinCS = SettingsSlider("MinCreatures", creatures, "Min creatures", 0, 40);
		settings.MaxCS = SettingsSlider("MaxCreatures", creatures, "Max creatures", 0, 40);
		Pair(creatures, settings.MinCS, settings.MaxCS);
		settings.GTS = SettingsSlider("GameTurns", panel, "Game turns", 4, 20);
		// ThinkSettingsManager sets these two sliders' ranges and their labels' tags.
		settings.TTS = SettingsSlider("ThinkTime", panel, "Think time ", 0, 1);
		settings.MTTS = SettingsSlider("ManaThinkTime", panel, "Mana think time ", 0, 1);
		settings.TTS.transform.parent.GetComponentInChildren<SliderLable>().appendValue = false;
		settings.MTTS.transform.parent.GetComponentInChildren<SliderLable>().appendValue = false;
		Button("ApplyButton", panel, settings, "ApplySettingsFromSliders");
		Button("DefaultsButton", panel, settings, "ApplyDefaultSettings");
		Button("CloseButton", panel, controller, "onSettingsClick");
	}

	/// <summary>A row holding a labelled slider; the label (SliderLable) shows its value.</summary>
	static Slider SettingsSlider(string name, GameObject parent, string text, float min, float max)
	{
		GameObject row = Obj(name, parent);
		SliderLable label = Label("Label", row, text).gameObject.AddComponent<SliderLable>();
		label.tags = new string[0];
		label.appendValue = true;
		label.theSlider = Slider("Slider", row, min, max, min);
		return label.theSlider;
	}

	static void Pair(GameObject parent, Slider min, Slider max)
	{
		PairedSlider pair = parent.AddComponent<PairedSlider>();
		pair.MinSlider = min;
		pair.MaxSlider = max;
	}

	/// <summary>
	/// The card info panel that a tile's info button opens: name, description, rarity, rank, ten
	/// stars in two rows and the stars slider that ranks the card. It is up and built before the
	/// scene's controller, so that it starts first: the tiles take it when they are made.
	/// </summary>
	static void CardInfoPanel(GameObject canvas)
	{
		GameObject root = Obj("InfoPanel", canvas);
		InfoPanelManager info = root.AddComponent<InfoPanelManager>();
		GameObject frame = Obj("Frame", root);
		info.CardName = Label("CardNameText", frame);
		info.Desctiption = Label("DescriptionText", frame);
		info.Rarity = Label("RarityText", frame);
		info.Rank = Label("RankText", frame);
		GameObject stars = Obj("StarsPanel", Obj("StarsContainer", frame));
		for (int row = 0; row < 2; row++) {
			GameObject line = Obj("Row" + row, stars);
			for (int i = 0; i < 5; i++)
				Add<Image>("Star" + (row * 5 + i), line);
		}
		info.StarsSlider = Slider("StarsSlider", frame, 0, (float)RankManager.MaxRank, (float)RankManager.DefaultRank);
		StandIn.Bind(info.StarsSlider.onValueChanged, info, "OnStarsSliderChange");
		Button("CloseButton", frame, root, "SetActive", false);
	}
}
