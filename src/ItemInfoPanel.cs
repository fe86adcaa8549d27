/*
 * Detail panel for one inventory entry that takes the inventory panel's place. ShowItemInfo fills
 * the icon, title, amount and description and remembers the entry's list index. Using or removing
 * acts on the entry at that index, and closing rebuilds the inventory and swaps the panels back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPanel : MonoBehaviour
{
	public GameObject inventoryPanel;

	public Image itemIcon;

	public Text itemTitle;

	public Text itemAmount;

	public Text itemDescription;

	public int indexInInventory;

	public ItemInfoPanel()
	{
	}

	public void CloseItemInfoPanel()
	{
		InventoryController.Instance.InitInventory();
		this.inventoryPanel.SetActive(true);
		base.gameObject.SetActive(false);
	}

	public void RemoveCurentItem()
	{
		ItemType resourceItemType = ResourceManager.Instance.GetResourceItemType(InventoryController.Instance.playerItems[this.indexInInventory].resType);
		// Removing any weapon-type entry resets the player's weapon to ARM, whether or not that
		// weapon is the one held.
		if (resourceItemType == ItemType.WEAPON)
		{
			GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.ARM);
		}
		// RemoveAt shifts later entries down, so the stored index is stale afterward; the panel is
		// closed straight away.
		InventoryController.Instance.playerItems.RemoveAt(this.indexInInventory);
		this.CloseItemInfoPanel();
	}

	public void ShowItemInfo(Sprite icon, string title, string description, int amount, int index)
	{
		this.itemIcon.sprite = icon;
		this.itemTitle.text = title;
		this.itemAmount.text = amount.ToString();
		this.itemDescription.text = description;
		this.indexInInventory = index;
		this.inventoryPanel.SetActive(false);
		base.gameObject.SetActive(true);
	}

	public void UseCurentItem()
	{
		// The entry is kept before the use, which may remove it from the list (its amount is then 0).
		Item item = InventoryController.Instance.playerItems[this.indexInInventory];
		InventoryController.Instance.UseItem(this.indexInInventory);
		// With 3 before use, 2 remains and the panel stays open with the new count. With 1, the
		// count drops to 0 and the panel closes.
		if (item.amount > 1)
		{
			this.itemAmount.text = item.amount.ToString();
		}
		else
		{
			this.itemAmount.text = item.amount.ToString();
			this.CloseItemInfoPanel();
		}
	}
}
