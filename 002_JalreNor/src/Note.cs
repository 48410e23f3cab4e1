/*
 * Holds a free-text string on a GameObject, editable in the inspector.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    public string note;
    
}
