/*
 * Keeps one persistent GameStateManager for the app and saves its GameData as JSON in PlayerPrefs
 * under gameData, passed through Cypher. Awake keeps the first instance, loads any saved data,
 * bumps the launch count and saves at once, while later copies destroy themselves. Purchase
 * changes save immediately, and Update forwards each frame to the data's derivedUpdate. loadScene
 * shows a loading spinner dialog while a scene loads asynchronously.
 */
using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json;

using UnityEngine.Purchasing;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class GameStateManagerUnity : MonoBehaviour, IGameStateManager
{
    private bool adsInitialized = false;
    private bool canShowAdsDialogShown = false;

    private static GameStateManagerUnity _instance;

    private GameStateManager gameStateManager;

    public GameStateManager getGameStateManager()
    {
        // Reads through the static instance, so a call on a duplicate component still reaches the
        // first instance's manager.
        return instance.gameStateManager;
    }

    public GameData getGameData()
    {
        return instance.gameStateManager.getGameData();
    }

    public static GameStateManagerUnity instance
    {
        get
        {
            // Covers access before Awake has run. It finds the component in the scene and sets it
            // up the same way, but does not bump the launch count or save.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameStateManagerUnity>();
                _instance.gameStateManager = new GameStateManager();

                DontDestroyOnLoad(_instance.gameObject);

                if (PlayerPrefs.HasKey("gameData"))
                {
                    _instance.loadGameState();
                }
            }

            return _instance;
        }
    }

    public void saveGameState()
    {
        string dataAsJson = JsonConvert.SerializeObject(gameStateManager.getGameData());

        PlayerPrefs.SetString("gameData", Cypher.encrypt(dataAsJson, gameStateManager.getEncryptionKey()));
        PlayerPrefs.Save();
    }

    public void purchased(ItemCategory item)
    {
        gameStateManager.purchased(item);
        saveGameState();
    }

    public bool isPurchased(ItemCategory item)
    {
        return gameStateManager.isPurchased(item);
    }

    public void purchaseExpired(ItemCategory item)
    {
        gameStateManager.purchaseExpired(item);
        saveGameState();
    }

    public void loadGameState()
    {
        try
        {
            // Any exception while reading, parsing or running loadGameData is logged and not
            // rethrown, so a damaged save does not stop startup.
            string json = Cypher.decrypt(PlayerPrefs.GetString("gameData"), gameStateManager.getEncryptionKey());
            gameStateManager.setGameData(JsonConvert.DeserializeObject<GameData>(json));
            gameStateManager.getGameData().loadGameData();
        }
        catch (Exception e)
        {
            LoggingUtils.LogException(e);
        }
    }

    private void init()
    {
    }

    void Awake()
    {
        LoggingUtils.LogTime("AWAKE: GAME STATE MANAGER");

        if (_instance == null)
        {
            LoggingUtils.LogTime("GAME STATE MANAGER");
            _instance = this;
            _instance.gameStateManager = new GameStateManager();
            DontDestroyOnLoad(this);

            if (PlayerPrefs.HasKey("gameData"))
            {
                loadGameState();
                // The launch count rises only when a save already exists; on a first launch the
                // fresh data is saved without a bump.
                gameStateManager.getGameData().bumpLaunchCount();
            }

            // Saving here writes the bumped count, or creates the gameData key on the first run.
            saveGameState();
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Load(string sceneName)
    {
        LoggingUtils.LogTime("LAUNCHING SCENE - START: " + sceneName + string.Empty);

        // We need this to initialize the dialog so it can be destroyed manually based on loading completion.
        var loadingDialog = GCSceneManager.initDialogFromResources("LoadingPanelSpinner", true);
        // A zero-second wait still yields, so the load starts on a later frame, after the spinner
        // dialog has been created.
        yield return new WaitForSeconds(0f);
        var status = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        while (!status.isDone)
        {
            yield return null;
        }

        LoggingUtils.LogTime("LAUNCHING SCENE - END: " + sceneName + string.Empty);
    }

    // Starts loader coroutine.
    public void loadScene(string sceneName)
    {
        StartCoroutine(Load(sceneName));
    }

    public void Update()
    {
        // Game data can be null, for instance if the saved JSON deserialized to null, so the
        // per-frame update is skipped then.
        if (gameStateManager.getGameData() != null)
        {
            gameStateManager.getGameData().derivedUpdate();
        }
    }

    public bool canShowAds()
    {
        int adEventCount = PlayerPrefs.GetInt("ad_event_count", 1);

        return false;
    }

    public bool isCanShowAdsDialogAlreadyShown()
    {
        return canShowAdsDialogShown;
    }

    public void canShowAdsDialogHasBeenShown()
    {
        // This flag lives only in memory and is not saved, so it resets on each launch.
        this.canShowAdsDialogShown = true;
    }

    public bool areAdsInitialized()
    {
        return this.adsInitialized;
    }

    public void adsHaveBeenInitialized()
    {
        this.adsInitialized = true;
    }

    private static void HandleNotification(string message, Dictionary<string, object> additionalData,
                                bool isActive)
    {
    }
}
