/*
 * Lists the saved decks as one object per deck name, sorted by name and filtered by color toggles.
 * It also switches to the deck builder or test scenes. Awake selects the Unity-backed game state
 * manager; Start loads the input manager, subscribes to orientation changes on handhelds or in the
 * editor, and builds the list. repopulateDeckList reconciles DeckPreFabs with the deck box on
 * every call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;

public class HomeSceneController : MonoBehaviour {
    public GameObject deckContainerPanel;
    public GameObject deckListContainer;
    public GameObject deckPrefab;
    public Text deckCountText;
    private string colorFilter;
    private readonly bool DsiableSubsicptionCheckForDebugBulids = true;
    /// <summary>
    /// Deck objects keyed by deck name, reused across repopulations.
    /// </summary>
    private Dictionary<string, DeckPrefabController> DeckPreFabs = new Dictionary<string, DeckPrefabController>();

    void Awake()
    {
        LoggingUtils.LogTime("AWAKE: HOME MANAGER");
        // Assigned in Awake so the manager is in place before any Start method runs.
        GameStateManagerFactory.instance = GameStateManagerUnity.instance;
    }
    void Start()
    {
        Singleton<InputManager>.LoadSingleton();
        if (SystemInfo.deviceType == DeviceType.Handheld || Application.isEditor)
        {
            // Removes the listener before adding it again, so it isn't registered twice.
            Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.RemoveListener(this.ResizeContainer);
            Singleton<InputManager>.Instance.GetComponent<DeviceOrientationChange>().OnOrientationChange.AddListener(this.ResizeContainer);
        }
        
        this.colorFilter = string.Empty;
        repopulateDeckList();
    }

    void Update()
    {

    }

    public void createNewDeck()
    {
        // An empty DeckId tells the deck builder to start a new deck.
        DeckBuilderController.DeckId = string.Empty;
        GCSceneManager.switchSceneStatic("DeckBuilder");
    }

    public void ImportNewDeck()
    {
        DeckBuilderController.DeckId = string.Empty;
        // Also asks the deck builder to start with an import.
        DeckBuilderController.ImportOnStart = true;         
        GCSceneManager.switchSceneStatic("DeckBuilder");
    }

    public void LoadTestScene()
    {
        GCSceneManager.switchSceneStatic("TestScene");
    }

    public void repopulateDeckList()
    {
        // Remove decks no longer in the deck box
        foreach(var deckName in DeckPreFabs.Keys.ToList() )
        {
            if(Singleton<DeckBox>.Instance.getDeckNames().Contains(deckName))
            {
                continue;
            }
            Destroy(DeckPreFabs[deckName].gameObject);
            DeckPreFabs.Remove(deckName);
            
        }  

        var sortedDeckNames = from entry in Singleton<DeckBox>.Instance.getDeckNames() orderby entry ascending select entry;
        foreach (string deck in sortedDeckNames)
        {
            string cardList = Singleton<DeckBox>.Instance.getDeck(deck);
            string colors = Singleton<DeckBox>.Instance.getCardListColors(cardList);
            // With a color filter set, a deck is kept if any of its colors appears in the filter.
            // With no filter, every deck is kept.
            if (this.colorFilter != string.Empty)
            {
                bool lacksFilterColors = true;
                foreach (char color in colors)
                {
                    if (this.colorFilter.Contains(color.ToString()))
                    {
                        lacksFilterColors = false;
                        break;
                    }
                }

                if (lacksFilterColors)
                {
                    if (this.DeckPreFabs.ContainsKey(deck))
                    {
                        // Removes a filtered-out deck's object right away, rather than at the end
                        // of the frame.
                        DestroyImmediate(this.DeckPreFabs[deck].gameObject);
                        this.DeckPreFabs.Remove(deck);
                    }
                    continue;
                }
            }

            GameObject deckInstance;
            if (this.DeckPreFabs.ContainsKey(deck))
            {
                deckInstance = this.DeckPreFabs[deck].gameObject;
            }
            else
            {
                deckInstance = Instantiate(this.deckPrefab);                
                deckInstance.transform.SetParent(this.deckListContainer.transform);

                this.DeckPreFabs.Add(deck, deckInstance.GetComponent<DeckPrefabController>());
            }
            // Refreshes the name, card count and colors on both reused and new objects.
            deckInstance.GetComponent<DeckPrefabController>().init(deck, Singleton<DeckBox>.Instance.getCardCount(cardList).ToString(), colors);
        }
    }

    private void ResizeContainer()
    {
        FindObjectOfType<AspectRatioGroup>().setPositions();

    }

    #region DECK LIST METHODS
    public void onToggleColor(GameObject toggleButton)
    {
        // The first character of the hidden label is the color code added to or removed from
        // colorFilter.
        char color = toggleButton.transform.Find("LabelHidden").GetComponent<Text>().text[0];
        if (toggleButton.GetComponent<Toggle>().isOn)
        {
            this.colorFilter += color;
        }
        else
        {
            // Removes the first occurrence of the color, which was appended when the toggle was
            // turned on.
            this.colorFilter = this.colorFilter.Remove(colorFilter.IndexOf(color), 1);
        }
        repopulateDeckList();
    }
    /// <summary>
    /// Collects the decks from game data whose hasColor check accepts the current color filter,
    /// keyed by deck id.
    /// </summary>
    private Dictionary<string, Deck> filterDeckListByColor()
    {
        Dictionary<string, Deck> newDeckList = new Dictionary<string, Deck>();
        foreach(Deck deck in GameStateManagerFactory.instance.getGameData().deckList.Values)
        {
            if(deck.hasColor(colorFilter))
            {
                newDeckList.Add(deck.deckId, deck);
            }
        }
        return newDeckList;
    }
    #endregion
}
