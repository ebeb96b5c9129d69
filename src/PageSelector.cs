using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A paged EZ GUI scroll list, paged by dragging sideways. Items are the list's items once it has
/// built them (empty before).
/// An IPageable owner is told each item the list snaps to. Pages given as objects are put under
/// the list and laid out as the list lays out its items, viewableArea.x apart, the shown page at
/// the list's origin.
/// </summary>
public class PageSelector : MonoBehaviour
{
	public UIScrollList scrollList;
	private GameObject[] pages = new GameObject[0];
	private IPageable owner;
	private int current;
	private float drag;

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
		owner = pageable;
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
		current = startIndex;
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
		current = index;
		if (pages.Length == 0)
		{
			scrollList.ScrollToItem(index, scrollTime);
		}
		else
		{
			ShowPage(index);
		}
	}

	/// <summary>
	/// A one-finger drag sideways pages: when the finger lifts, a drag to the left shows the next
	/// page or item and a drag to the right the previous one. The owner hears every drag.
	/// </summary>
	void Update()
	{
		if (Input.touchCount == 1)
		{
			float dx = Input.GetTouch(0).deltaPosition.x;
			drag += dx;
			if (dx != 0f && owner != null)
			{
				owner.Dragged();
			}
		}
		else if (drag != 0f)
		{
			int count = pages.Length > 0 ? pages.Length : scrollList.Count;
			int next = Mathf.Clamp(current + (drag < 0f ? 1 : -1), 0, count - 1);
			drag = 0f;
			if (next != current)
			{
				ScrollToItem(next, 0);
			}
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
