/*
 * Adds a right-click context menu with Copy, Paste and Select All to an InputField on the same
 * object. While the field is focused, Update saves the selection each frame as start and selected,
 * and the menu callbacks use those saved values rather than reading the field again. Copy falls
 * back to the whole text when the selection is blank. Paste replaces the saved selection or
 * inserts at its start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyMenuController : MonoBehaviour
{
    ContextMenu mainMenu;
    public ContextMenu prefab;
    InputField textField;
    string selected = string.Empty;
    int start;

    // Use this for initialization
    void Start()
    {
        // The menu is a fresh copy of the prefab, parented to this field, with scale and local
        // position reset after parenting.
        mainMenu = Instantiate(prefab.gameObject).GetComponent<ContextMenu>();
        mainMenu.transform.SetParent(transform);
        mainMenu.transform.localScale = Vector3.one;
        mainMenu.transform.localPosition = Vector3.zero;

        mainMenu.AddMenuItem("Copy", Copy);
        mainMenu.AddMenuItem("Paste", Paste);
        mainMenu.AddMenuItem("Select All", SelectAll);

        mainMenu.FinaliseMenu();

        textField = GetComponent<InputField>();
    }

    // Update is called once per frame
    void Update()
    {
        if (textField.isFocused)
        {
            UpdateSelection();
        }

        // The menu opens only on desktop devices, on a right-click anywhere rather than only over
        // the field; the selection is refreshed first so it is current.
        if (SystemInfo.deviceType == DeviceType.Desktop && Input.GetMouseButtonDown(1))
        {
            UpdateSelection();
            ContextMenu.HideAllMenus();

            mainMenu.ShowAtMousePosition();
        }
    }

    public void Clear()
    {
        textField.text = string.Empty;
        return;
    }

    public void UpdateSelection()
    {
        // start is the smaller of caret and anchor, because the caret sits before the anchor when
        // selecting backwards.
        if (textField.caretPosition < textField.selectionAnchorPosition)
        {
            start = textField.caretPosition;
        }
        else
        {
            start = textField.selectionAnchorPosition;
        }
        // A length, not an end index: caret 3 and anchor 8 give start 3
        // and length 5.
        int length = Mathf.Abs(textField.caretPosition - textField.selectionAnchorPosition);

        selected = textField.text.Substring(
            start,
            length
        );
        return;
    }

    // Menu Item Callback Functions
    public void Copy()
    {

        MonoBehaviour.print("called Copy");
        string text = selected;
        // A blank or whitespace-only selection copies the whole field.
        if (text.Trim().Length < 1)
        {
            text = textField.text;
        }
        UniClipboard.SetText(text);
        MonoBehaviour.print(text);
    }

    public void Paste()
    {
        string clipboardText = string.Empty;
        clipboardText = UniClipboard.GetText();

        // With no selection, the clipboard text is inserted at start, the caret; otherwise it
        // replaces the saved span beginning at start.
        if (selected.Length < 1)
        {

            textField.text = textField.text.Substring(0, start) +
                             clipboardText +
                             textField.text.Substring(start);
        }
        else
        {
            textField.text = textField.text.Substring(0, start) +
                                 clipboardText +
                                 textField.text.Substring(start + selected.Length);
        }
    }

    void SelectAll()
    {
        textField.Select();
    }
}
