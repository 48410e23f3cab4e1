/*
 * Declares the contract for a game state manager: loading and saving game data, tracking purchases
 * and their expiry, loading scenes and recording ad state.
 */
using Newtonsoft.Json;

public interface IGameStateManager
{
    GameStateManager getGameStateManager();
    GameData getGameData();

    void loadGameState();

    void saveGameState();

    void purchased(ItemCategory item);

    bool isPurchased(ItemCategory item);

    void purchaseExpired(ItemCategory item);
    
    void loadScene(string sceneName);
    
    bool canShowAds();

    bool isCanShowAdsDialogAlreadyShown();

    void canShowAdsDialogHasBeenShown();
    
    bool areAdsInitialized();
    
    void adsHaveBeenInitialized();
}
