using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A paged EZ GUI scroll list. Items are the list's items once it has built them (empty before).
/// An IPageable owner is told each item the list snaps to. Pages given as objects are put under
/// the list and laid out as the list lays out its items, viewableArea.x apart, the shown page at
/// the list's origin.
/// </summary>
public class PageSelector : MonoBehaviour
{
	public UIScrollList scrollList;
	private GameObject[] pages = new GameObject[0];

	public List<IUIListObject> Items
	{
		get
		{
			List<IUIListObject> items = new List<IUIListObject>();
			for (int i = 0; i < scrollList.Count; i++)
			{
				items.Add(scrollList.GetItem(i));
			}
			return items;
		}
	}

	public void SetupControl(int startIndex, IPageable pageable)
	{
		scrollList.ItemSnapped += pageable.ItemSnapped;
		if (startIndex < scrollList.Count)
		{
			ScrollToItem(startIndex, 0);
		}
	}

	/// <summary>
	/// The previous pages stay where they are; their owner removes them (LevelMenu empties its
	/// items holder, the list's object, before it makes new ones).
	/// </summary>
	public void SetupControl(int startIndex, GameObject[] newPages)
	{
		pages = newPages;
		foreach (GameObject page in pages)
		{
			page.transform.parent = scrollList.transform;
		}
		ShowPage(startIndex);
	}

	/// <summary>
	/// Snaps at once to the page or item at index.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		if (pages.Length == 0)
		{
			scrollList.ScrollToItem(index, scrollTime);
		}
		else
		{
			ShowPage(index);
		}
	}

	private void ShowPage(int index)
	{
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].transform.localPosition = new Vector3((i - index) * scrollList.viewableArea.x, 0f, 0f);
		}
	}
}
