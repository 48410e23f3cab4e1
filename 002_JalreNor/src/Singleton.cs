using UnityEngine;

/* 
 * Inherit from this base class to create a singleton.
 * e.g. public class MyClassName : Singleton<MyClassName> {}
 */
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    //this is used for component singleton classes
    private static T _instance;
    /// <summary>
    /// Runs once, when the instance is first found or created, before DontDestroyOnLoad.
    /// </summary>
    protected virtual void Initialization()
    {
    }
    //load the singletone 
    public static void LoadSingleton()
    {
        // Make sure this object is Thread-Safe singleton
        lock (_lock)
        {
            //if no components are found Load a GameObject to hold one;
            if (_instance == null)
            {
                // A component already in the scene is preferred. A new GameObject is made only
                // when none exists.
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance != null)
                {
                    (_instance as Singleton<T>).Initialization();
                    DontDestroyOnLoad(_instance);
                }
                else
                {
                    // The Initialization call below runs after AddComponent, so Awake on the new
                    // component runs before it.
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<T>();
                    singleton.name = "(singleton) " + typeof(T).ToString();
                    (_instance as Singleton<T>).Initialization();
                    // Make instance persistent.
                    DontDestroyOnLoad(_instance);
                    Debug.Log("[Singleton] An instance of " + typeof(T) +
                        " is needed in the scene, so '" + singleton.name +
                        "' was created with DontDestroyOnLoad.");
                }
            }
            // If we have more than one Instance in the scene, tell us
            if (FindObjectsOfType(typeof(T)).Length > 1)
            {
                Debug.LogError("[Singleton] Something went really wrong " +
                    " - there should never be more than 1 singleton!" +
                    " Reopenning the scene might fix it.");
            }
        }
    }
    /// <summary>
    /// Static initialisers run before LoadSingleton can be entered, so the lock exists despite
    /// being declared below. Each T gets its own _lock and _instance.
    /// </summary>
    private static object _lock = new object();
    public static T Instance
    {
        get
        {
            // The first access may search the scene or create a persistent GameObject.
            if (_instance == null)
            {
                LoadSingleton();
            }
            // Return the instance.
            return _instance;
        }
    }
}
