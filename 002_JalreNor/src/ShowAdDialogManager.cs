/*
 * Both ad choices only close the dialog, by firing the Animator's PopOut trigger and destroying
 * the object.
 */
using UnityEngine;

public class ShowAdDialogManager : MonoBehaviour
{
    public void OnShowAds()
    {
        cleanup();
    }

    public void OnHideAds()
    {
        cleanup();
    }

    private void cleanup()
    {
        gameObject.GetComponent<Animator>().SetTrigger("PopOut");
        Destroy(gameObject);
    }
}
