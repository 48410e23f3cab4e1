using UnityEngine;

public class RightCubeMenu : MonoBehaviour
{
    public Transform uiCanvasTransform;
    public ContextMenu menuPrefab;

    private ContextMenu menu;

    // This is very similar to a main menu instance.
    // Note a menu requires the MenuButtonHit.
    // Note sub menus use the uiCanvasTransform as a parent for a
    // GameObject without a parent can be confused.
    void Start()
    {
        menu = Instantiate(menuPrefab.gameObject).GetComponent<ContextMenu>();
        // Parented to the canvas like the left cube's menu, with scale and position reset
        // afterwards.
        menu.transform.SetParent(uiCanvasTransform);
        menu.transform.localScale = Vector3.one;
        menu.transform.localPosition = Vector3.zero;

        menu.AddMenuItem("Select", ClickedItem);
        menu.FinaliseMenu();
    }

    private void ClickedItem()
    {
        Debug.Log("Right Cube");
    }

    void OnMouseDown()
    {
        // Fires only when this object's Collider is clicked.
        menu.ShowAtMousePosition();
    }
}
