using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/*
* DO NOT ADD GAME SPECIFIC FUNCTIONS
* The purpose of the Input Manager is to centrilize user inputs in an easy to modify class
* Also making code for one game work in another game
* If a funciton wont compliment the other games it does not belong in this class
*/
public class InputManager : Singleton<InputManager>
{
    public bool intilized = false;                                  // wont let the scene manager to start unless this is true
    public UnityEvent OnOrientationChange;                       //a provided Unity event type that we can hook up other events easily with

    // holds all input keys one for simple debugUpdate, and one for the observer pattern implemented   for debugging but that can also be called at user prompted intervales.
    List<InputKey> InputKeys = new List<InputKey>();                // KeyCodes kind of like custom mapping each one has the KeyCode and KeyDelagate
    List<InputKey> DebugKeys = new List<InputKey>();                // only loaded if is set to use debug mode

    // Default Settings
    int defaultWidth = 1920;
    int defaultHeight = 1920;
    bool defaultFullScreen = true;
    Vector2 LastResolution;

    public delegate void KeyDelegate();                            //Delagates allow us to hook functions to eachother, for example when a key is pressed, you may want to have a funciton play a silly sound.

    class InputKey
    {
        public string name;                                         // elements to identify the keys
        public KeyCode key;
        public KeyDelegate effect;                                  // the delagate is called when the key is pressed

        public InputKey(string aName, KeyCode aKey, KeyDelegate aFunction)     //constructor making an instace and filling it with values
        {
            name = aName;
            key = aKey;
            effect = aFunction;
        }
    };

    // delegates to register for key input
    public KeyDelegate debugUpdate;
    static KeyDelegate debugOverrwap;
    static KeyDelegate debugUpdateOne;
    static KeyDelegate debugUpdateTwo;
    static KeyDelegate debugUpdateThree;

    /// <summary>
    /// Only the object that Singleton&lt;InputManager&gt;.Instance returns is kept; any other copy
    /// destroys its GameObject.
    /// </summary>
    void Start()
    {
        if (Singleton<InputManager>.Instance != this)  // if we live multiple
        {
            Destroy(gameObject);
            return;
        }
    }
   
   
    /// <summary>
    /// Debug keys are added before the regular ones. Update stops at the first match, so in debug
    /// builds a debug binding wins over a regular binding on the same key.
    /// </summary>
    override protected void Initialization()
    { 
        // The orientation event is wired only on handhelds and in the editor. Elsewhere
        // OnOrientationChange keeps whatever value it already had.
        if(SystemInfo.deviceType == DeviceType.Handheld || Application.isEditor)
        {
            //mobile orientation change
            OnOrientationChange = gameObject.AddComponent<DeviceOrientationChange>().OnOrientationChange;
        }

        //Debug update function
        debugUpdate += delegate
        {
            print("DEBUGUPDDATE");
        };
        // adding update keys to the input manager
        DebugKeys.Add(new InputKey("DebugUpdate", KeyCode.F1, runDebugUpdate));
        DebugKeys.Add(new InputKey("ToggleWindowResize", KeyCode.F3, toggleWindowResize));
        DebugKeys.Add(new InputKey("switchtoTestScene", KeyCode.F5, delegate() { GCSceneManager.switchSceneStatic("TestScene"); }));
        DebugKeys.Add(new InputKey("switchtoLastScene", KeyCode.F6, delegate() { GCSceneManager.switchToLastSceneStatic(); }));
        DebugKeys.Add(new InputKey("addTestOverlay", KeyCode.F7, testSecenOverlay));
        
            if (Debug.isDebugBuild)
            {
                InputKeys.AddRange(DebugKeys);                                      // add all debug keys at once
            }


            InputKeys.Add(new InputKey("ToggleFullScreen", KeyCode.F4, toggleFullScreen));
            InputKeys.Add(new InputKey("quitApplication", KeyCode.F9, delegate () { Application.Quit(); }));
            // F3 is also bound in DebugKeys. In debug builds F3 runs toggleWindowResize, and only
            // in other builds does it reset the resolution.
            InputKeys.Add(new InputKey("setResolutionToDefault", KeyCode.F3, delegate() { Screen.SetResolution(defaultWidth, defaultHeight, defaultFullScreen); }));

        // Seeded here so the first switch back to full screen has a size to restore.
        LastResolution.x = Screen.width;
        LastResolution.y = Screen.height;
        
        intilized = true;
    }
    
    // garrenteed that this function will be called first in the update loop
    void Update()
    {
        //mobile backbutton grab 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape (which also receives the Android back button) quits only when the active
            // scene is named "Home".
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                Application.Quit();
            }
        }

        //iterates the array of input keys, detects, acts on them in a hierarchal fasion 
        foreach (InputKey key in InputKeys)
        {
            if(Input.GetKeyDown(key.key))
            {
                key.effect();
                break;                        // executes the first and only first input function, so only one executes at time 
            }
        }
    }
    
    // functions are delagated to the Input Manager

    public void toggleFullScreen()
    {
        // Leaving full screen stores the current size and opens a window at 95% of it, e.g.
        // 1920x1080 becomes 1824x1026. Going back restores the stored size.
        if (Screen.fullScreen)
        {
            LastResolution.x = Screen.width;
            LastResolution.y = Screen.height;
            Screen.SetResolution(Mathf.RoundToInt(Screen.width * .95f), Mathf.RoundToInt(Screen.height * .95f), false);
        }
        else
        {
            Screen.SetResolution(Mathf.RoundToInt(LastResolution.x), Mathf.RoundToInt(LastResolution.y), true);
        }
    }

    public void toggleWindowResize()
    {
        
    }

    /// <summary>
    /// The first press loads TestScene additively on top of the current scene. Later presses only
    /// reactivate its canvas.
    /// </summary>
    public void testSecenOverlay()
    {
        TestSceneController testInstance = FindObjectOfType(typeof(TestSceneController)) as TestSceneController;
        if(testInstance == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("TestScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        else
        {
            testInstance.testCanvas.gameObject.SetActive(true);
        }
    }
    
    public void runDebugUpdate()
    {
        debugUpdate();
    }
}
