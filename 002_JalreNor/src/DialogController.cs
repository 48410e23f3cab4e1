/*
 * A message dialog that starts hidden, shows its message text in the child "MessageText", and
 * records which button was pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour {
	public string message;
	private Text textBox;
	private ButtonClicked clicked;
	// Use this for initialization
	void Start () {
		// hide the dialog
		GCSceneManager.ShowDialog (this.gameObject, false);

		// set the message
		textBox = CommonUtils.getChildGameObject (this.gameObject, "MessageText").GetComponent<Text>();
		textBox.text = message;
	}

	// methods for dialog controller
	public void showDialog() {
		GCSceneManager.ShowDialog (this.gameObject, true);
	}

	public void hideDialog() {
		GCSceneManager.ShowDialog (this.gameObject, false);
	}

	public void okClicked() {
		clicked = ButtonClicked.OK;
	}

	public void cancelClicked() {
		clicked = ButtonClicked.Cancel;
	}
}
