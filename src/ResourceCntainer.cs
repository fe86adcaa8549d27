/*
 * Resource profile asset that lists the items it yields, each with an amount range, along with its
 * durability and recovery time.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ResourceInfo
{
    public string name;
    public InventoryItem item;

    public int minAmount;
    public int maxAmount;

    public int Amount
    {
        get
        {
            // Int Random.Range excludes its maximum, so the +1 makes maxAmount reachable: min 1
            // and max 3 yield 1, 2 or 3.
            return Random.Range(minAmount, maxAmount + 1);
        }
    }
}

public class ResourceProfile : GameEntity
{
    public List<ResourceInfo> collectableItems;
    public int maxDurability;
    public float recoveryTime;

    void OnValidate()
    {
        foreach (var item in collectableItems)
        {
            if(item.item != null)
            {
                // Each entry's name is kept in step with its item's Info.name whenever the asset
                // is validated.
                item.name = item.item.Info.name;
            }
        }
    }

}
