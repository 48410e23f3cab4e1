/// <summary>
/// Implements IGameStateManager as a lazily created singleton wrapping one GameStateManager.
/// getGameStateManager and getGameData read through that singleton, not the object they are called
/// on, even though the public constructor allows other instances. Every other member does nothing
/// or returns true, so each item counts as purchased and ads count as allowed and initialized.
/// </summary>
public class GameStateManagerGE  : IGameStateManager
{
	private static GameStateManagerGE _instance;

	private GameStateManager gameStateManager;

	public static GameStateManagerGE instance
	{
		get
		{
			if (_instance == null)
			{
				_instance =  new GameStateManagerGE();
				_instance.gameStateManager = new GameStateManager ();
			}

			return _instance;
		}
	}

	public GameStateManager getGameStateManager() {
		return instance.gameStateManager;
	}

	public GameData getGameData() {
		return instance.gameStateManager.getGameData ();
	}


	public void purchased(ItemCategory item) { }
	public bool isPurchased(ItemCategory item) { return true; }
	public void purchaseExpired(ItemCategory item) { }
	public void loadScene(string sceneName) { }

	public bool canShowAds() { return true; }
	public bool isCanShowAdsDialogAlreadyShown() { return true; }
	public void canShowAdsDialogHasBeenShown() { }

	public bool areAdsInitialized() { return true; }
	public void adsHaveBeenInitialized() {}

	public void saveGameState() { }
	public void loadGameState() {	}


	public GameStateManagerGE () {}

}
