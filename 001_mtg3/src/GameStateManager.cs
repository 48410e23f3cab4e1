/*
 * Holds one player's in-memory state: purchase flags in gameState indexed by ItemCategory, a
 * GameData whose subscription window is set at construction, the last loaded level and push
 * identifiers. Nothing here saves or loads state.
 */
using System;
using System.Text;

public class GameStateManager
{
	/// <summary>
	/// Static, so every instance and every caller of getEncryptionKey receives the same array
	/// object.
	/// </summary>
	static readonly byte[] encryptionKey = System.Text.Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_");
	public PersistentGameState gameState = new PersistentGameState();
	string lastLoadedLevel;
	GameData gameData;

	string pushUserId;
	string pushToken;

	// initializations
	public GameStateManager ()
	{
		gameData = new GameData ();
		// Expiry is 30 days after construction; start and expiry come from two separate clock
		// reads.
		gameData.subscriptionExpiryDate = DateTime.Now.AddDays (30);
		gameData.subscriptionStartDate = DateTime.Now;
	}

	public void purchased(ItemCategory item) {
		// The enum's integer value is used directly as the index, so it must fall inside
		// boughtItems' range.
		gameState.boughtItems [(int)item] = true;
	}

	public void purchaseExpired(ItemCategory item) {
		gameState.boughtItems [(int)item] = false;
	}

	public bool isPurchased(ItemCategory item) {
		return gameState.boughtItems [(int)item];
	}

	// methods
	private void IdsAvailable(string userID, string token)
	{
		pushUserId = userID;
		pushToken = token;
	}

	public byte[] getEncryptionKey() {
		return encryptionKey;
	}

	public GameData getGameData() {
		return gameData;
	}

	public void setGameData(GameData gameData) {
		this.gameData = gameData;
	}

	public string getLastLoadedLevel() {
		return lastLoadedLevel;
	}

	public void setLastLoadedLevel(string lvl) {
		this.lastLoadedLevel = lvl;
	}

	public string getPushUserId() {
		return pushUserId;
	}

	public void setPushUserId(string pushUserId) {
		this.pushUserId = pushUserId;
	}

	public string getPushToken() {
		return pushToken;
	}

	public void setPushToken(string pushToken) {
		this.pushToken = pushToken;
	}

}
