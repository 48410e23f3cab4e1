/*
 * Per-scene MonoBehaviour for UI flow. It switches scenes through GameStateManagerFactory and
 * records the scene being left, so back navigation can return to it. It builds dialogs, a waiting
 * spinner, and rating and ads prompts from Resources prefabs, placed under the object named
 * Canvas. It also fades a curtain image with coroutines. ShowDialog hides a dialog by moving its
 * offsets off-screen rather than destroying it, and the static registerGesture flag follows those
 * show and hide calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GCSceneManager : MonoBehaviour {
	
	/// <summary>
	/// Name of this scene. switchSceneStatic stores it as the last loaded level before leaving, and
	/// the back calls later return to that level.
	/// </summary>
	public string sceneName = string.Empty;
	public float fadeSpeed = 1.0f;
	
	public GameObject curtain;
	public float showInterstitialChance = 0f;

    public bool canShowBanner = false;

    private GameObject waitingScene;

	
	public string getSceneName ()
	{
		return sceneName;
	}
	
	void Start () {
		// Frees unreferenced assets each time a scene holding this component starts.
		Resources.UnloadUnusedAssets();
	}
	
	void Update () {
	
	}

	public static void switchSceneStatic(string sceneName)
	{
        // Null or empty names return early, so a blank last level turns the back calls into
        // no-ops.
        if (sceneName == null || sceneName == string.Empty)
        {
            return;
        }

		print(GameStateManagerFactory.instance);
		print(GameStateManagerFactory.instance.getGameData());
		// The scene being left is recorded before the new one loads, so a GCSceneManager must be
		// in the current scene. FindObjectOfType uses the first one it finds.
		GameStateManagerFactory.instance.getGameStateManager().setLastLoadedLevel(FindObjectOfType<GCSceneManager>().sceneName);
		GameStateManagerFactory.instance.loadScene(sceneName);
	}

	public void switchScene (string sceneName)
	{
		switchSceneStatic(sceneName);
	}
	
	public static void switchToLastSceneStatic()
	{
        switchSceneStatic(GameStateManagerFactory.instance.getGameStateManager().getLastLoadedLevel());
	}
	
	public void switchToLastScene()
	{
        switchSceneStatic(GameStateManagerFactory.instance.getGameStateManager().getLastLoadedLevel());
	}
	
	public void showTwoButtonDialog(string message, string firstLabel, string secondLabel, DialogCallback callback) {
	
		// Only buttons that are enabled right now are disabled and remembered, so buttons that
		// were already disabled stay disabled after the dialog closes.
		List<Button> Disabledbuttons = new List<Button>();
		
		foreach(Button but in FindObjectsOfType<Button>()) {
			
			if(but.interactable == true) {
				but.interactable = false;
				Disabledbuttons.Add(but);
			}	
		}
		
		GameObject uiRoot = GameObject.Find("Canvas");
		GameObject clone = (GameObject) Instantiate(Resources.Load("UIElements/TwoButtonDialogPreFab"));
		RectTransform rt =  clone.GetComponent<RectTransform>();
		
		clone.GetComponent<CanvasGroup>().alpha = 0;
			
		clone.SetActive(true);
		clone.transform.SetParent(uiRoot.transform);
		// Zero offsets stretch the dialog to fill its anchors under Canvas. BackButtonController
		// checks for these zero offsets to spot an open dialog.
		rt.offsetMin = new Vector2(0 , 0);
		rt.offsetMax = new Vector2(0 , 0);
		
		DialogManager dm = clone.GetComponent<DialogManager>();
		dm.dialogCallback = callback;
		// The handler is added after the caller's callback, so the caller sees the response first
		// and the buttons are re-enabled afterwards. If callback is null, the delegate holds only
		// this handler.
		dm.dialogCallback +=  (DialogManager response) => 
		{
			foreach(Button but in Disabledbuttons) {
				but.interactable = true;
			} 
			return;
		};
		dm.firstBtnText.text = firstLabel;
		dm.secondBtnText.text = secondLabel;
		dm.messageText.text = (message);

		clone.GetComponent<Animator>().SetTrigger("PopIn");
	}
	
	public void showOneButtonDialog(string message, string firstLabel, DialogCallback callback) {
		
		GameObject uiRoot = GameObject.Find("Canvas");
		GameObject clone = (GameObject) Instantiate(Resources.Load("UIElements/OneButtonDialogPreFab"));
		RectTransform rt =  clone.GetComponent<RectTransform>();
		
		clone.GetComponent<CanvasGroup>().alpha = 0;
		
		clone.SetActive(true);
		clone.transform.SetParent(uiRoot.transform);
		rt.offsetMin = new Vector2(0 , 0);
		rt.offsetMax = new Vector2(0 , 0);
		
		DialogManager dm = clone.GetComponent<DialogManager>();
		// Unlike the two-button dialog, this one leaves other buttons interactable.
		dm.dialogCallback = callback;
		dm.firstBtnText.text = firstLabel;
		dm.messageText.text = (message);
		
		clone.GetComponent<Animator>().SetTrigger("PopIn");
	}
	
	public void showWaiting() {
		// A spinner still up is taken down first, so one hideWaiting always clears the overlay.
		hideWaiting();
		GameObject uiRoot = GameObject.Find("Canvas");
		waitingScene = (GameObject) Instantiate(Resources.Load("UIElements/WaitingPreFab"));
		RectTransform rt =  waitingScene.GetComponent<RectTransform>();

		waitingScene.GetComponent<CanvasGroup>().alpha = 0;
		
		waitingScene.SetActive(true);
		waitingScene.transform.SetParent(uiRoot.transform);
		rt.offsetMin = new Vector2(0 , 0);
		rt.offsetMax = new Vector2(0 , 0);

        waitingScene.SetActive(true);

		waitingScene.GetComponent<Animator>().SetTrigger("PopIn");
	}
	
	public void hideWaiting() {
        if (waitingScene != null)
        {
		    waitingScene.GetComponent<Animator>().SetTrigger("PopOut");
            // The spinner is deactivated and destroyed in the same call, and waitingScene keeps
            // pointing at the destroyed object until showWaiting replaces it.
            waitingScene.SetActive(false);
            Destroy(waitingScene);
        }
	}
	
	public void ratingEvent() {
		// The count is kept in PlayerPrefs, so it carries across sessions. The rating dialog
		// appears on every 11th call (11, 22, and so on) unless show_rating_dialog is stored as 0
		// or less; it defaults to 1.
		int ratingEventCount = PlayerPrefs.GetInt("rating_event_count", 0);
		int showRatingDialog = PlayerPrefs.GetInt("show_rating_dialog", 1);
		
		ratingEventCount = ratingEventCount + 1;
		PlayerPrefs.SetInt("rating_event_count", ratingEventCount);
		if(ratingEventCount % 11 == 0 && showRatingDialog > 0) {
            GameObject uiRoot = GameObject.Find("Canvas");
		    GameObject clone = (GameObject) Instantiate(Resources.Load("UIElements/RateThisAppDialogPreFab"));
		    RectTransform rt =  clone.GetComponent<RectTransform>();
		
            clone.GetComponent<CanvasGroup>().alpha = 0;
			
		    clone.SetActive(true);
		    clone.transform.SetParent(uiRoot.transform);
		    rt.offsetMin = new Vector2(0 , 0);
		    rt.offsetMax = new Vector2(0 , 0);

            clone.GetComponent<Animator>().SetTrigger("PopIn");
		}
	}
	
	public void adEvent() {
				
		int adEventCount = PlayerPrefs.GetInt("ad_event_count", 0);
		

		adEventCount = adEventCount + 1;
		PlayerPrefs.SetInt("ad_event_count", adEventCount);

		// adEventCount % 1 is always 0, so only the two GameStateManagerFactory checks decide. The
		// shown flag is set before the dialog is built, so the prompt appears at most once while
		// that flag holds.
		if (adEventCount % 1 == 0 && GameStateManagerFactory.instance.canShowAds() && !GameStateManagerFactory.instance.isCanShowAdsDialogAlreadyShown())
		{
			GameStateManagerFactory.instance.canShowAdsDialogHasBeenShown();

			GameObject uiRoot = GameObject.Find("Canvas");
			GameObject clone = (GameObject)Instantiate(Resources.Load("UIElements/ShowAdsDialogPreFab"));
			RectTransform rt = clone.GetComponent<RectTransform>();

			clone.GetComponent<CanvasGroup>().alpha = 0;

			clone.SetActive(true);
			clone.transform.SetParent(uiRoot.transform);
			rt.offsetMin = new Vector2(0, 0);
			rt.offsetMax = new Vector2(0, 0);

			clone.GetComponent<Animator>().SetTrigger("PopIn");
		}
	}
	
	
	
	// DIALOG METHODS
	public void initDialog(GameObject dialogPrefab) {
		
		GameObject uiRoot = GameObject.Find("Canvas");
		// A live object with the prefab's name is shown again rather than instantiated a second
		// time.
		GameObject info = GameObject.Find(dialogPrefab.name);
		if (info == null)
		{
			info = Instantiate(dialogPrefab, new Vector3(Screen.width/2, Screen.height/2, 0), Quaternion.identity);
			// Renaming drops Unity's "(Clone)" suffix, which is what lets the Find above match
			// this object next time.
			info.name = dialogPrefab.name;
			info.transform.SetParent(uiRoot.transform);
			// A zero sizeDelta makes the dialog's size equal to the area between its anchors.
			info.GetComponent<RectTransform>().sizeDelta = new Vector2(0 , 0);
		}
		else
		{
			ShowDialog(info, true);
		}
	}
	
	public static GameObject initDialogFromResources(string dialogPrefabName, bool positionCenter = true) {
		
		// Loads the prefab from Resources/Prefabs by name. The rest of the method follows the same
		// reuse-or-create steps as initDialog.
		GameObject dialogPrefab = Resources.Load<GameObject>("Prefabs/" + dialogPrefabName);
		GameObject uiRoot = GameObject.Find("Canvas");
		GameObject info = null;

		if(dialogPrefab != null && dialogPrefab.name != null) {
			info = GameObject.Find(dialogPrefab.name);
		}

		if (info == null)
		{
			info = Instantiate(dialogPrefab, new Vector3(Screen.width/2, Screen.height/2, 0), Quaternion.identity);
			info.name = dialogPrefab.name;
			info.transform.SetParent(uiRoot.transform);
			info.GetComponent<RectTransform>().sizeDelta = new Vector2(0 , 0);

			// When positionCenter is false, both anchors go to the parent's lower-left corner.
			if(!positionCenter) {
				info.GetComponent<RectTransform>().anchorMin = Vector2.zero;
				info.GetComponent<RectTransform>().anchorMax = Vector2.zero;
			}
		}
		else
		{
			ShowDialog(info, true);
		}
		
		return info;
	}

	/// <summary>
	/// Showing sets both offsets to zero. Hiding shifts both offsets by the screen width and
	/// height, so the panel sits off-screen while its GameObject stays active. Only showing calls
	/// init on a DialogManager, when the object has one.
	/// </summary>
	public static void ShowDialog(GameObject gameObject, bool showDialog)
	{
		float x = 0f;
		float y = 0f;
		DialogManager dialog = null;
		if (showDialog == false)
		{
			x = Screen.width;
			y = Screen.height;
			registerGesture = true;
		}
		else
		{
			registerGesture = false;
			dialog = gameObject.GetComponent<DialogManager>();
		}

		ChangeOffset(gameObject, x, y);
		if (dialog != null)
		{
			dialog.init();
		}
	}

	public static void ChangeOffset(GameObject gameObj, float x, float y)
	{
		RectTransform rt = gameObj.GetComponent<RectTransform>();
		// Setting offsetMin and offsetMax to the same vector shifts the rect by (x, y) from its
		// anchors without changing its size.
		rt.offsetMax = rt.offsetMin = new Vector2(x, y);
    }
	
	
	private void printAllTextInScene () {
	
		
		LoggingUtils.Log("Printing All Scene Text - START");
		// This loop goes through all Text Objects in the current Scene
		Text[] allText = GetComponentsInChildren <Text>();
		// Appends to allGameText.txt in the working directory: a DIALOG header, each child Text on
		// its own line, then a dotted separator.
		System.IO.File.AppendAllText("allGameText.txt", "DIALOG\n");
		foreach (Text text in allText) {
			System.IO.File.AppendAllText("allGameText.txt", text.text + "\n");
		}

		System.IO.File.AppendAllText("allGameText.txt", "....................\n");

		LoggingUtils.Log("Printing All Scene Text - END");
	}

	
	private IEnumerator fadeToClear()                             
     { 
          // Lowers alpha by fadeSpeed per second, one step per frame; with fadeSpeed 1, an opaque
          // curtain clears in about a second. Alpha can end slightly below 0, and then the curtain
          // is hidden.
          while(curtain.GetComponent<Image>().color.a > 0){
			
               Color objectColor = curtain.GetComponent<Image>().color; 
               float fadeAmount = objectColor.a - (fadeSpeed * Time.deltaTime); 
         
               objectColor = new Color(objectColor.r, objectColor.g, objectColor.b, fadeAmount); 
               curtain.GetComponent<Image>().color = objectColor; 
               yield return true; 
          } 
		  hideCurtain();
     }
     
     
     private IEnumerator fadeToAmbience()                               
     { 
          while(curtain.GetComponent<Image>().color.a < 1){ 
               Color objectColor = curtain.GetComponent<Image>().color; 
               float fadeAmount = objectColor.a + (fadeSpeed * Time.deltaTime); 
       
               objectColor = new Color(objectColor.r, objectColor.g, objectColor.b, fadeAmount); 
               curtain.GetComponent<Image>().color = objectColor; 
               yield return true; 
          } 
     } 
     
     private IEnumerator loadLevelAsync(string levelName)
     {
          AsyncOperation status = Application.LoadLevelAsync(levelName);
          // Activation is held back so the new scene does not appear until the curtain is nearly
          // opaque.
          status.allowSceneActivation = false;
          while (!status.isDone){
               Color objectColor = curtain.GetComponent<Image>().color; 
               float fadeAmount = objectColor.a + (fadeSpeed * Time.deltaTime); 
       
               objectColor = new Color(objectColor.r, objectColor.g, objectColor.b, fadeAmount); 
               curtain.GetComponent<Image>().color = objectColor;
               // While activation is held, Unity stops progress at 0.9 and isDone stays false. The
               // loop therefore ends through this break, once loading is done and alpha is above
               // 0.99.
               if(status.progress >= 0.9f){
                    if(curtain.GetComponent<Image>().color.a > .99f){
                         break;
                    }
               }
             yield return null;
          }
          // Letting activation happen and then yielding on the operation waits until the new scene
          // is actually active.
          status.allowSceneActivation = true;
          yield return status;
     }

     
     
     public IEnumerator fadeIn(){ 
          showOpaqueCurtain();
          yield return StartCoroutine(fadeToClear()); 
     }

     
     /// <summary>
     /// With a level name, the curtain darkens while that level loads and the scene switches at the
     /// end. Without one, the curtain only fades to opaque. Like fadeIn, this must be run through
     /// StartCoroutine.
     /// </summary>
     public IEnumerator fadeOut(string levelName = null){ 
          showTransparentCurtain();
          if (levelName != null)
          {
               yield return StartCoroutine(loadLevelAsync(levelName));
          }
          else
          {
               yield return StartCoroutine(fadeToAmbience());
          }
     }
     
     
	public void showOpaqueCurtain () {
		curtain.SetActive(true);
		// The last sibling draws on top of the other UI under the same parent, so the curtain
		// covers the whole scene.
		curtain.transform.SetAsLastSibling();

		Color c = curtain.GetComponent<Image>().color;
		c.a = 1.0f;
		curtain.GetComponent<Image>().color = c;
		curtain.transform.SetAsLastSibling();
	}
	
	public void showTransparentCurtain () {
		curtain.SetActive(true);
		curtain.transform.SetAsLastSibling();

		Color c = curtain.GetComponent<Image>().color;
		c.a = 0f;
		curtain.GetComponent<Image>().color = c;
		curtain.transform.SetAsLastSibling();
	}
	
	public void hideCurtain() {
		curtain.SetActive(false);
		curtain.transform.SetAsFirstSibling();
	}

    /// <summary>
    /// Starts true. ShowDialog sets it to false when it shows a dialog and back to true when it
    /// hides one.
    /// </summary>
    public static bool registerGesture = true;
}
