/*
 * Inventory item asset whose display data (icon, name, count, description) is held in a
 * serializable ItemInfo, with a default count of -1.
 */
using UnityEngine;

[System.Serializable]
public class ItemInfo
{
    public Sprite icon;
    public string name = "Item Name";
    public int count = -1;
    public string description = "bla bla bla";
}

public class InventoryItem : GameEntity, IInventoryItem
{
    [SerializeField] protected ItemInfo _itemData;
    public ItemInfo Info
    {
        get
        {
            return _itemData;
        }
    }

    public void UseItem()
    {
        
    }
}
