/*
 * Test-scene controls whose public methods take inspector fields such as floatOne, IntArryOne and
 * filterColors as inputs. Start fills the Width and Height inputs with the screen size, builds the
 * scene list and loads the selected rank file. Widget text is held in the static testSceneLog,
 * which SetWidgitText and LogInWidgit write. Update copies it into TextWidgit every frame, unless
 * BoolOne switches the widget to the current think settings. The deck tests build card lists
 * through CardLibrary or DeckGenerator and hand them to the scene's CardLayoutManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
public class TestSceneController : MonoBehaviour {

    public Canvas testCanvas;
    public Text TextWidgit;
    public Dropdown sceneDropDown;
    [Multiline]
    public string stringOne;
    public bool BoolOne;
    public int IntOne;
    public float floatOne;
    public float floatTwo;

    public FilterMode filtermodeOne;
    public Constants.Card.Color[] filterColors;
    public Constants.Card.Type[] filterTypes;
    public int[] IntArryOne;
    public int[] IntArryTwo;

    public List<string> StringListOne;

    private Transform ThinkWidgit;
    /// <summary>
    /// Static, so any code can write it through the static setters without a reference to this
    /// controller.
    /// </summary>
    private static string testSceneLog;

    void Start()
    {
        // Fields are matched by GameObject name, so only inputs named exactly "Width" or "Height"
        // are filled.
        InputField[] inputFields = FindObjectsOfType<InputField>();
        foreach(InputField input in inputFields)
        {
            if (input.name == "Width")
                input.text = Screen.width.ToString();
            else if (input.name == "Height")
                input.text = Screen.height.ToString();
        }
        SetupSceneDropDown();
        Singleton<RankManager>.Instance.SetUpDropDown(GameObject.Find("RankDropdown").GetComponent<Dropdown>());
        // Loads the rank file for the dropdown's initial selection right away, without waiting for
        // a change.
        OnRanksDropDown();
    }

    public void Update()
    {
        // The widget text is replaced every frame, so text set directly on TextWidgit elsewhere
        // lasts only one frame.
        if (TextWidgit!=null)
        {
            if (BoolOne)
            {
                setThinkSettingsWidgit();
            }
            else
            {
                TextWidgit.text = testSceneLog;
            }
        }
    }

    /*Note:Needs to be named the same as the scene it needs to load*/
    private void SetupSceneDropDown()
    {
        List<Dropdown.OptionData> Options = new List<Dropdown.OptionData>();

        sceneDropDown.ClearOptions();

        string[] Scenelist = { "Home", "TestScene", "DeckBuilder", "CardLayout" };
        
        foreach (string entry in Scenelist)
        {
            Options.Add(new Dropdown.OptionData(entry));
        }
        sceneDropDown.AddOptions(Options);
        // Selects the first option whose text contains the active scene's name. With no match, the
        // dropdown keeps its current value.
        for (int i = 0; i < sceneDropDown.options.Count; i++)
        {
            if(sceneDropDown.options[i].text.Contains(SceneManager.GetActiveScene().name))
            {
                sceneDropDown.value = i;
                break;
            }
        }
    }

    public void LoglaunchArguments()
    {
        string[] args = System.Environment.GetCommandLineArgs();
        string lauchArgsStr = string.Empty;
        foreach (string str in args)
        {
            lauchArgsStr += str + "\n ";
        }
        // The first command-line argument is the executable path, so the second is read as a file
        // path and its text is appended, decoded as ISO-8859-1.
        if (args.Length >= 2)
        {
            lauchArgsStr +="\n\n"+ File.ReadAllText(args[1], Encoding.GetEncoding("iso-8859-1"));
        }
        SetWidgitText(lauchArgsStr);
        print(lauchArgsStr);
    }

    public void OnSceneDropDown()
    {
        string sceneName = sceneDropDown.options[sceneDropDown.value].text;
        // Choosing the scene that is already active does nothing instead of reloading it.
        if (sceneName != SceneManager.GetActiveScene().name)
            SceneManager.LoadScene(sceneName);
    }
    public void OnRanksDropDown()
    {
        Dropdown dropdown = GameObject.Find("RankDropdown").GetComponent<Dropdown>();
        // The selected option's text is used directly as the rank file name.
        string fileName = dropdown.options[dropdown.value].text;
        Singleton<RankManager>.Instance.LoadRankFile(fileName);
    }

    public void setThinkSettingsWidgit()
    {
        if (TextWidgit == null)
        {
            Debug.Log("No TextWidgit was found");
            return;
        }
        TextWidgit.text = ThinkSettingsManager.CurrentSettings.ToString();
    }
    public static void SetWidgitText(string s)
    {
        testSceneLog = s;
    }
    public static void LogInWidgit(string s)
    {
        // Concatenating onto a null string yields just "\n" plus the text, so logging works before
        // anything has been set.
        testSceneLog += '\n' + s;
    }

    public void clearLog()
    {
        testSceneLog = "Cleared.";
    }
    #region tests methods

    /*Test Methods for individual buttons Calls*/
    public void onTestClick()
    {
        testEffectStringSplit();
    }

    private void testEffectStringSplit(string effectString = "")
    {
        // The parameter is overwritten, so this always parses the same fixed effect string and
        // logs each effect's result.
        effectString = "payMana(1,G)|changeZone(hand, battlefield)";

        List<Effect> results = Effect.parseEffectList(effectString);
        foreach (Effect eff in results)
        {
            LoggingUtils.Log(eff.invokeEffectFunction());
        }

    }

    public void timeTest()
    {
        float timeOne = Time.realtimeSinceStartup;
        // The int counter is compared with floatOne, so a value of 2.5 runs three times. Each pass
        // creates a new System.Random, and the elapsed real time is printed.
        for (int loopOne = 0; loopOne < floatOne; loopOne++)
        {
            System.Random rand = new System.Random();
            double x = rand.NextDouble();
        }
        print("randomTime: " + (Time.realtimeSinceStartup - timeOne));
    }

    public void SetDeckList()
    {
        print("SetDeckList");
        CardLayoutManager cardLayout = FindObjectOfType<CardLayoutManager>();
        // The filters chain, starting from null: each non-empty array narrows the previous
        // filter's result, in the order type, then cost, then color. With all arrays empty, the
        // layout gets a null list.
        cardLayout.cardList = null;
        if (filterTypes.Length > 0)
        {
            cardLayout.cardList = Singleton<CardLibrary>.Instance.GetCardsFilterType(filterTypes, cardLayout.cardList);
        }
        if (IntArryOne.Length > 0)
        {
            cardLayout.cardList = Singleton<CardLibrary>.Instance.GetCardsFilterCMC(IntArryOne, cardLayout.cardList);
        }
        if (filterColors.Length > 0)
        {
            cardLayout.cardList = Singleton<CardLibrary>.Instance.GetCardsFilterColor(filterColors, filtermodeOne, cardLayout.cardList);
        }
        cardLayout.UpdateLayout();
    }

    public void setProcedurallyGeneratedDeckFromTestValues()
    {
        CardLayoutManager cardLayout = FindObjectOfType<CardLayoutManager>();
        // floatOne is truncated to an int for the first argument.
        cardLayout.cardList = Singleton<DeckGenerator>.Instance.ProcedurallyGeneratedDeck((int)floatOne, IntArryOne, filterColors, IntArryTwo, filterTypes);
        cardLayout.UpdateLayout();
    }

    public void setProcedurallyGeneratedDeckFlat()
    {
        CardLayoutManager cardLayout = FindObjectOfType<CardLayoutManager>();
        // Integer Random.Range excludes its upper bound, so 1 to 4 random colors are chosen.
        cardLayout.cardList = Singleton<DeckGenerator>.Instance.ProcedurallyGeneratedDeckFlatCurve(IntOne, floatOne, floatTwo, Singleton<DeckGenerator>.Instance.getRandomColors(UnityEngine.Random.Range(1, 5)));
        print(cardLayout.cardList.Count());
        cardLayout.UpdateLayout();
    }

    /* Generate a semi-random deck */
    public void setProcedurallyGeneratedDeck()
    {
        CardLayoutManager cardLayout = FindObjectOfType<CardLayoutManager>();
        int colorCount = UnityEngine.Random.Range(1, 5);
        Constants.Card.Color[] iColors = Singleton<DeckGenerator>.Instance.getRandomColors(colorCount);
        string colorCombi = string.Empty;
        foreach (Constants.Card.Color c in iColors)
            colorCombi += c;

        print("noc " + colorCount + " " + colorCombi);

        //FIRST ITEM IS NUMBER OF LANDS
        //ARGS: mainlandCount, mainCardCounts, cardColors, artifactColors
        cardLayout.cardList = Singleton<DeckGenerator>.Instance.ProcedurallyGeneratedDeck(UnityEngine.Random.Range(10, 20),
            new int[6] {                                UnityEngine.Random.Range(0, 5),
            UnityEngine.Random.Range(3, 10),   UnityEngine.Random.Range(3, 10), UnityEngine.Random.Range(4, 8),
            UnityEngine.Random.Range(2, 6),    UnityEngine.Random.Range(0,4)},
            iColors,
            new int[6] {UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(0, 3),UnityEngine.Random.Range(0, 3),UnityEngine.Random.Range(0, 3)}
            );
        cardLayout.UpdateLayout();
    }
    /*Extra Test*/
    public void Testsomething()
    {
        print(Application.persistentDataPath);
        LogInWidgit(Application.persistentDataPath);
    }

    public void PrintListOf5plusCards()
    {
        List<mtg2.Card> allCards = Singleton<CardLibrary>.Instance.GetAllCards();
        // Keeps cards whose converted cost is 8 or more, deep-copies them and sorts them by
        // ascending cost. OrderBy is stable, so cards with equal cost keep their library order.
        List<mtg2.Card> bigCards = allCards.Where(c => c.cost.CMC() >= 8).Select(c => c.deepCopy()).ToList();
        bigCards = bigCards.OrderBy(x => x.cost.CMC()).ToList();
        string output = string.Empty;
        foreach (mtg2.Card c in bigCards)
        {
            output += c.name + " " + c.type + " " + c.cost.CMC() + " " + c.cost + "\n";
        }
        print(output);
    }

    public void setResolutionFromInputFields()
    {

        int width = Screen.width;
        int height = Screen.height;

        // Width and height default to the current screen size. A non-numeric field throws before
        // any resolution change, and the fullscreen setting is kept.
        InputField[] inputFields = FindObjectsOfType<InputField>();
        
        foreach (InputField input in inputFields)
        {
            if (input.name == "Width")
            {
                if (!int.TryParse(input.text, out width))
                {
                    throw new System.InvalidCastException();
                }
            }
            else if (input.name == "Height")
            {
                if (!int.TryParse(input.text, out height))
                {
                    throw new System.InvalidCastException();
                }
            }
        }
        LoggingUtils.LogError("width, Height: " + width + ", " + height);
        Screen.SetResolution(width, height, Screen.fullScreen);
    }
    #endregion
    public void ClearPrefs()
    {
        // Removes every PlayerPrefs key, including the "DeckBox" string. DeckBox rewrites that key
        // from its in-memory decks on its next save or delete.
        PlayerPrefs.DeleteAll();
    }
}
