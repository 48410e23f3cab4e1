// A small working replacement for the third-party context-menu component: menus of clickable items, shown at the mouse.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A menu kept on a prefab and copied with Instantiate. FinaliseMenu builds one child object per item, named by its
/// label, with a Text showing the label and a Button: a click (its onClick) calls the item's handler, then opens the
/// item's sub menu, or else hides all menus. The menu stays hidden until ShowAtMousePosition.
/// </summary>
public class ContextMenu : MonoBehaviour
{
	private class MenuItem
	{
		public string label;
		public UnityAction handler;
		public ContextMenu subMenu;
	}

	private static readonly List<ContextMenu> shownMenus = new List<ContextMenu>();

	private List<MenuItem> items;

	public void AddMenuItem(string label, UnityAction handler, ContextMenu subMenu = null)
	{
		if (items == null)
			items = new List<MenuItem>();
		items.Add(new MenuItem { label = label, handler = handler, subMenu = subMenu });
	}

	public void FinaliseMenu()
	{
		foreach (MenuItem item in items)
		{
			GameObject itemObject = new GameObject(item.label);
			itemObject.transform.SetParent(transform);
			itemObject.AddComponent<Text>().text = item.label;
			itemObject.AddComponent<Button>().onClick.AddListener(() => Click(item, itemObject.transform));
		}
		gameObject.SetActive(false);
	}

	public void ShowAtMousePosition()
	{
		Show(Input.mousePosition);
	}

	public static void HideAllMenus()
	{
		foreach (ContextMenu menu in shownMenus)
			if (menu != null)
				menu.gameObject.SetActive(false);
		shownMenus.Clear();
	}

	private void Show(Vector3 position)
	{
		transform.position = position;
		gameObject.SetActive(true);
		shownMenus.Add(this);
	}

	private void Click(MenuItem item, Transform itemTransform)
	{
		item.handler();
		if (item.subMenu != null)
			item.subMenu.Show(itemTransform.position);
		else
			HideAllMenus();
	}
}
