/*
 * On Start, either destroys its own GameObject or deactivates it, when any enabled condition
 * holds: always, running in the editor, a non-debug build, or more than one camera named "main
 * camera".
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GameObjectDisabler : MonoBehaviour {

    public bool disableOnStart;
    public bool diableInEditor;
    public bool disableInReleaseBulids;
    public bool disableIfDulicateCamera;

    public bool destroy;
    
    private void Start()
    {
        if(disableOnStart || (diableInEditor && Application.isEditor) ||
            (disableInReleaseBulids && !Debug.isDebugBuild) ||
            (disableIfDulicateCamera && MoreThanOneMainCam()) )
        {
            if (destroy)
            {
                // With destroy set the object is removed at once rather than at frame end;
                // otherwise it stays in the scene, inactive.
                DestroyImmediate(gameObject);
                
            }
            else {
                gameObject.SetActive(false);
            }
                
        }
    }

    bool MoreThanOneMainCam() {
        // Matches cameras by lower-cased object name, not by tag, among those FindObjectsOfType
        // returns.
        IEnumerable<Camera> cams = FindObjectsOfType<Camera>().Where(c => c.name.ToLower() == "main camera");
        if (cams.Count() > 1) return true;
        return false;
    }

    
}
