/*
 * On Android, turns the Escape key into a back action and tries these in turn: close an open
 * full-screen dialog, click this object's Button, load the set scene, or ask before quitting. The
 * onClick method goes back instead, to the level that GCSceneManager recorded as last loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackButtonController : MonoBehaviour {

	public string sceneName = string.Empty;
	private static DialogCallback ct;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				DialogManager dialog = FindObjectOfType<DialogManager>();
				
				// showTwoButtonDialog leaves a dialog with both offsets at zero, so it counts as
				// open here. ShowDialog(false) shifts a dialog's offsets by the screen size, so a
				// dialog hidden that way is skipped.
				if(dialog != null && dialog.gameObject.GetComponent<RectTransform>().offsetMax == new Vector2(0 ,0))
				{
					dialog.destroyButtonClicked();
				}
				else if(gameObject.GetComponent<Button>() != null)
				{
					gameObject.GetComponent<Button>().onClick.Invoke();
				}
				else if(!sceneName.Equals(string.Empty)) 
				{
					GCSceneManager.switchSceneStatic(sceneName);
				}
				else 
				{ 
					// This runs only when there is no open dialog, no Button on this object and no
					// sceneName. Choosing the second button ("Yes") quits, and choosing "No" just
					// closes the dialog.
					GameObject.Find("Canvas").GetComponent<GCSceneManager>().showTwoButtonDialog("Are you sure you want to quit?", "No", "Yes", delegate(DialogManager response) {
						if(response.firstBtn) {
						} else if(response.secondBtn) {
							LoggingUtils.Log ("Back Button - Application.Quit");
							Application.Quit();
						}
					});
				}
			}
		}	
		
	}

	public void onClick(){
		GCSceneManager.switchSceneStatic(GameStateManagerFactory.instance.getGameStateManager().getLastLoadedLevel());
	}
}
