/*
 * Each frame, copies the camera's x position onto this object while keeping its own y and z.
 */
using UnityEngine;

public class StickyBG : MonoBehaviour
{
    public Transform cameraTransform;
    void Start()
    {
    
    }

    void Update()
    {
        Vector3 pos = this.gameObject.transform.position;
        pos.Set(cameraTransform.position.x, pos.y, pos.z);
        this.gameObject.transform.position = pos;
    }
}
