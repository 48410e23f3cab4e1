/*
 * Shows and hides a loading notice whose text is picked at random from a fixed list of messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticePanelManager : MonoBehaviour
{
    Text theText;
    string[] loadingMessages = { "Getting out card binders and graphing calculators. This may take a minute.",
        "Doing computery stuff to get set up. This may take a minute.",
        "Casting Preperation Spells. This may take a minute.",
        "Preloading. This may take a minuite.",
        "The MGT wizard is setting up some things before he starts Thinking. This may take a minuite." };
    string theString
    {
        // Reads the cached Text, so the setter must have run once first.
        get
        {
            return theText.text;
        }
        set
        {
            // The Text is looked up lazily on first write, taking the first Text found on this
            // object or its children.
            if (theText == null)
            {
                theText = theText = GetComponentInChildren<Text>();
            }
            theText.text = value;
        }

    }
    
    public void show()
    {
        gameObject.SetActive(true);
        setRandomLoadingMessage();
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

	void Start ()
    {
        // A list with one entry or none is replaced by the single message "Loading".
        if (loadingMessages.Length <= 1)
        {
            loadingMessages = new string[] { "Loading" };
        }

    }
	
    public void setRandomLoadingMessage()
    {
        // Integer Random.Range excludes its upper bound, so the index stays within 0 to Length -
        // 1.
        theString = loadingMessages[Random.Range(0, loadingMessages.Length)];
    }
	
    
}
