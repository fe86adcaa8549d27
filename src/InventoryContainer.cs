/*
 * Asset that holds a list of inventory items and merges stacks by name. Adding an item whose
 * Info.name matches one already held adds to that entry's count instead of appending a new entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryContainer : ScriptableObject
{

    [SerializeField] protected List<InventoryItem> _items;
    public List<InventoryItem> Items
    {
        get
        {
            return _items;
        }
    }

    void Awake ()
    {
        // A fresh asset can have no serialized list yet, so an empty one is created.
        if(_items == null)
            _items = new List<InventoryItem>();	
	}
	
    public void Add(InventoryItem item)
    {
        int i = _items.FindIndex(x => (x.Info.name == item.Info.name) ? true : false);
        if (i > -1)
        {
            // Only the count is merged; the incoming item object itself is not kept.
            _items[i].Info.count += item.Info.count;
        }
        else
        {
            _items.Add(item);
        }
    }

    public void Remove(InventoryItem item)
    {
        _items.Remove(item);
    }

    public void RemoveItems(List<InventoryItem> items)
    {
        foreach (var item in items)
        {
            _items.Remove(item);
        }
    }

}
