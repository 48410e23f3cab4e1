using UnityEngine;

public class LeftCubeMenu : MonoBehaviour
{
    public Transform uiCanvasTransform;
    public ContextMenu menuPrefab;

    private ContextMenu menu;

    // Use this for initialization
    void Start()
    {
        // Make a copy and save a reference for use when touched.
        menu =
            Instantiate(menuPrefab.gameObject).GetComponent<ContextMenu>();
        // Parented to the UI canvas so it draws with the canvas. Scale and position are reset
        // after parenting.
        menu.transform.SetParent(uiCanvasTransform);
        menu.transform.localScale = Vector3.one;
        menu.transform.localPosition = Vector3.zero;

        menu.AddMenuItem("Select", ClickedItem);
        // Finalised once here. OnMouseDown only shows it and needs a Collider on this object to
        // fire.
        menu.FinaliseMenu();
    }

    private void ClickedItem()
    {
        Debug.Log("Left Cube");
    }

    /// <summary>
    /// This raises the mouse down event.
    /// The cube will not register a click if hidden behind other collisions.
    /// But it does show the menu at the mouse position.
    /// </summary>
    void OnMouseDown()
    {
        // Shows the menu at the mouse position.
        menu.ShowAtMousePosition();
    }
}
