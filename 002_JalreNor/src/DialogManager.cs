using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public delegate void DialogCallback (DialogManager response);

public class DialogManager : MonoBehaviour
{

	public Text firstBtnText;
	public Text secondBtnText;
	public Text thirdBtnText;
	public Text messageText;

	public DialogCallback dialogCallback;

	public bool displayHUD = false;
	private Transform hUDParent;
	private Transform hUDPanel;
	private int hUDSiblingIndex;

	public bool firstBtn {
		get;
		set;
	}

	public bool secondBtn {
		get;
		set;
	}

	public bool thirdBtn {
		get;
		set;
	}

	public void init ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		init ();
	}

	private IEnumerator setTextInNEOLanguage ()
	{
		yield return 0;
	}

	public void firstButtonClicked ()
	{
		firstBtn = true;
		cleanup ();
	}

	public void secondButtonClicked ()
	{
		secondBtn = true;
		cleanup ();
	}

	public void thirdButtonClicked ()
	{
		thirdBtn = true;
		cleanup ();
	}

	private void cleanup ()
	{
		// Destroyed in the same frame, so PopOut does not get to play.
		gameObject.GetComponent<Animator> ().SetTrigger ("PopOut");

		if (dialogCallback != null) {
			// The callback runs before Destroy, so it can still read which button flag is set.
			dialogCallback (this);
			//	do not destroy callback... may be required in the future.
		}

		Destroy (gameObject);
	}

	void resetHudParent() {
		if(displayHUD && hUDPanel != null && hUDParent != null) {
			hUDPanel.SetParent(hUDParent);
			hUDPanel.SetSiblingIndex(hUDSiblingIndex);
		}
	}

	public void closeButtonClicked ()
	{
		resetHudParent ();
		// Only moves the dialog off screen, so it can be shown again later.
		GCSceneManager.ShowDialog(gameObject, false);
	}

	/// <summary>
	/// Closes without a choice: the callback sees no button flag set, and buttons disabled by
	/// showTwoButtonDialog are enabled again.
	/// </summary>
	public void destroyButtonClicked ()
	{
		resetHudParent ();
		if (dialogCallback != null)
			dialogCallback (this);
		Destroy (gameObject);
	}

}
