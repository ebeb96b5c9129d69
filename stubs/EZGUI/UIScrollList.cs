// Stand-in for the EZ GUI plugin (UIScrollList, PrefabListItem): builds its items from prefabItems at Start, lays
// them out in a row viewableArea.x apart and snaps to an item.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PrefabListItem
{
    public GameObject item;
}

public class UIScrollList : MonoBehaviour
{
    public Vector2 viewableArea;
    public PrefabListItem[] prefabItems = new PrefabListItem[0];

    readonly List<IUIListObject> items = new List<IUIListObject>();

    /// <summary>Raised by ScrollToItem with the item snapped to.</summary>
    public event Action<IUIListObject> ItemSnapped;

    public int Count { get { return items.Count; } }
    public IUIListObject GetItem(int index) { return items[index]; }

    /// <summary>Instantiates each prefab under the list; its UIListButton/UIListItem becomes item number Index.</summary>
    void Start()
    {
        foreach (PrefabListItem prefab in prefabItems)
        {
            if (prefab == null || prefab.item == null) continue;
            GameObject go = Instantiate(prefab.item) as GameObject;
            go.transform.parent = transform;
            UIListButton item = go.GetComponent<UIListButton>();
            if (item == null) continue;
            item.Index = items.Count;
            items.Add(item);
        }
        Position(0);
    }

    /// <summary>Snaps at once (scrollTime is not animated): the item moves to the list's origin, the others beside it.</summary>
    public void ScrollToItem(int index, float scrollTime)
    {
        Position(index);
        if (ItemSnapped != null) ItemSnapped(items[index]);
    }

    void Position(int snapped)
    {
        for (int i = 0; i < items.Count; i++)
            items[i].gameObject.transform.localPosition = new Vector3((i - snapped) * viewableArea.x, 0f, 0f);
    }
}
