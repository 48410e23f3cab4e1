/*
 * On Android, where the back button arrives as the Escape key, pressing it calls hideDialog.
 */
using UnityEngine;

public class StoreDialogManager : MonoBehaviour
{
    private void Update()
    {
        // Back button on Android
        if (Application.platform == RuntimePlatform.Android &&
            Input.GetKeyDown(KeyCode.Escape))
            hideDialog();
    }

    public void hideDialog()
    {
    }
}
