/*
 * Contract for inventory items: an action to use the item and its read-only ItemInfo.
 */
using UnityEngine;

public interface IInventoryItem {
	void UseItem();
	ItemInfo Info { get; }
}
