using UnityEngine;

public class ExampleMenu : MonoBehaviour
{
    // Here is a prefab reference for the container object.
    public ContextMenu prefab;

    // This stores the main menu to display to the user.
    private ContextMenu mainMenu;

    /// <summary>
    /// The start method creates the base context menu.
    /// The menu is a child object of the script's holder.
    /// </summary>
    void Start()
    {
        // A sub menu example.
        ContextMenu subMenu = Instantiate(prefab.gameObject).GetComponent<ContextMenu>();
        // Parented to this object, then scale and position are reset so the copy sits at the local
        // origin at unit scale.
        subMenu.transform.SetParent(this.transform);
        subMenu.transform.localScale = Vector3.one;
        subMenu.transform.localPosition = Vector3.zero;

        // All four items share one handler.
        subMenu.AddMenuItem("Alt Option A", SubOptions);
        subMenu.AddMenuItem("Alt Option B", SubOptions);
        subMenu.AddMenuItem("Alt Option C", SubOptions);
        subMenu.AddMenuItem("Alt Option D", SubOptions);

        // Finalising a menu creates the rendering and adjusts the screens size.
        // Always do this at the end of a menu.
        subMenu.FinaliseMenu();

        // A sub sub menu example.
        ContextMenu subSubMenu = Instantiate(prefab.gameObject).GetComponent<ContextMenu>();
        // Built before submenuWithSub, so it exists when the "Deeper" item links to it.
        subSubMenu.transform.SetParent(this.transform);
        subSubMenu.transform.localScale = Vector3.one;
        subSubMenu.transform.localPosition = Vector3.zero;

        subSubMenu.AddMenuItem("Sub Option C", SubOptions);
        subSubMenu.AddMenuItem("Sub Option D", SubOptions);
        subSubMenu.AddMenuItem("Sub Option E", SubOptions);
        subSubMenu.AddMenuItem("Sub Option F", SubOptions);

        subSubMenu.FinaliseMenu();

        // An example of adding a menu of the sub menu to a level 1 menu.
        ContextMenu submenuWithSub = Instantiate(prefab.gameObject).GetComponent<ContextMenu>();
        submenuWithSub.transform.SetParent(this.transform);
        submenuWithSub.transform.localScale = Vector3.one;
        submenuWithSub.transform.localPosition = Vector3.zero;

        submenuWithSub.AddMenuItem("Sub Option A", SubOptions);
        // The third argument attaches a sub menu to the item. The item still has its own handler.
        submenuWithSub.AddMenuItem("Deeper", SubOptions, subSubMenu);
        submenuWithSub.AddMenuItem("Sub Option B", SubOptions);
        // Reuses subMenu, so the same menu object opens from this item.
        submenuWithSub.AddMenuItem("Alternative", AlternativeOptions, subMenu);

        // Finalising a menu creates the rendering and adjusts the screens size.
        // Always do this at the end of a menu.
        // On this menu calculate the size and alignment of all items and cache for performance.
        submenuWithSub.FinaliseMenu();

        // The main menu spawned by right clicking.
        mainMenu =
            Instantiate(prefab.gameObject).GetComponent<ContextMenu>();

        // This is not required but makes the hierarchy more readable.
        mainMenu.transform.SetParent(this.transform);
        // Reset after parenting so the copy keeps unit scale and sits at this object's origin.
        mainMenu.transform.localScale = Vector3.one;
        mainMenu.transform.localPosition = Vector3.zero;

        // A button that clears and does some action.
        mainMenu.AddMenuItem("Clear", Clear);
        // Each top-level item logs through its own handler.
        mainMenu.AddMenuItem("Save", Save);
        mainMenu.AddMenuItem("Delete", Delete);
        mainMenu.AddMenuItem("Sort", Sort);

        // Links the subMneu to this menu item.
        mainMenu.AddMenuItem("More", More, submenuWithSub);

        // Finalising a menu creates the rendering and adjusts the screens size.
        // Always do this at the end of a menu.
        // On this menu calculate the size and alignment of all items.
        mainMenu.FinaliseMenu();
    }

    /// <summary>
    /// This example uses right click to show the menu,
    /// ShowMenu requires the mouse position to correctly align the position.
    /// </summary>
    void Update()
    {
        // Button 1 is the right mouse button. Every press hides open menus and reopens the main
        // menu at the cursor.
        if (Input.GetMouseButtonDown(1))
        {
            // Hides all other currently active menus.
            ContextMenu.HideAllMenus();

            // Shows the main menu at the mouse position.
            mainMenu.ShowAtMousePosition();
        }
    }

    // These are the delegates that are called when the context items are pressed.

    private void Clear()
    {
        Debug.Log("Cleared");
    }

    private void Save()
    {
        Debug.Log("Saved");
    }

    private void Delete()
    {
        Debug.Log("Deleted");
    }

    private void More()
    {
        Debug.Log("More");
    }

    private void Sort()
    {
        Debug.Log("Sorted");
    }

    private void SubOptions()
    {
        Debug.Log("Sub Option");
    }

    private void AlternativeOptions()
    {
        Debug.Log("Alternative Option");
    }

    /// <summary>
    /// Not attached to any menu item here.
    /// </summary>
    private void Cancel()
    {
        Debug.Log("Cancelled");
    }
}
