/*
 * Keeps the player's item stacks in a list and mirrors them onto a fixed row of UI slots. AddItem
 * merges a count into an existing stack of the same resource type or appends a new stack, and
 * posts a pickup message through MsgManager. After the list changes, InitInventory must run so
 * that each slot's InventoryCell holds the matching list index and resource type. UseItem(int)
 * reads those cell fields back to eat food, equip a weapon or enter build mode. Awake publishes
 * the instance through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour {
	public Image[] itemsGUI;
	public List<Item> playerItems;
	public Image weaponImg;
	/// <summary>
	/// Set in Awake, so Instance returns null until this component has woken.
	/// </summary>
	private static InventoryController _instance;
	
	public static InventoryController Instance
	{
		get
		{
			return _instance;
		}
	}

	public void InitInventory()
	{
		// With 5 slots and 3 items, slots 0 to 2 are filled and slots 3 and 4 are hidden; items
		// past the last slot are not shown.
		for (int i = 0; i < itemsGUI.Length; i++)
		{
			if (i < playerItems.Count)
			{
				itemsGUI[i].transform.FindChild("Image").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Text").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Num").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("NumImg").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Image").GetComponent<Image>().sprite = ResourceManager.Instance.GetResourceIcon(playerItems[i].resType);
				itemsGUI[i].transform.FindChild("Text").GetComponent<Text>().text = ResourceManager.Instance.GetResourceName(playerItems[i].resType);
				itemsGUI[i].transform.FindChild("Num").GetComponent<Text>().text = playerItems[i].amount.ToString();
				InventoryCell c= itemsGUI[i].GetComponent<InventoryCell>();
				int _id=i;
				Debug.Log("_id "+_id);
				GameObject g = itemsGUI[_id].gameObject;
				ResType t = playerItems[_id].resType;
				// The stored list index stays valid only until the list changes, so any removal
				// must be followed by another InitInventory.
				c.itemInventoryIndex = i;
				c.resType = playerItems[_id].resType;
				c.cellGo = g;
			}
			else
			{
				itemsGUI[i].transform.FindChild("Image").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("Text").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("Num").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("NumImg").gameObject.SetActive(false);
				// Empty slots lose their click listeners; filled slots have none added here. Their
				// cell forgets its item, so a tap on it uses nothing.
				itemsGUI[i].GetComponent<Button>().onClick.RemoveAllListeners();
				itemsGUI[i].GetComponent<InventoryCell>().resType = ResType.NONE;
			}
		}
	}

	public void UseItem(int index)
	{
		InventoryCell c = itemsGUI[index].GetComponent<InventoryCell>();
		// Empty slots carry NONE, set in InitInventory, so a tap on one does nothing.
		if (c.resType != ResType.NONE)
		{
			UseItem(c.cellGo, c.resType, c.itemInventoryIndex);
		}
	}

	private void UseItem(GameObject btnObj, ResType resType, int inventoryId)
	{
		ResourceItem resItem = ResourceManager.Instance.GetResourceItem(resType);
		if (resItem.itemType == ItemType.FOOD)
		{
			Debug.LogWarning("USE FOOD");
			// Param acts as a percentage: with param 25, hp and food each gain 0.25, so a player
			// at 0.9 hp reaches 1.15 and is then clamped to 1.
			playerItems[inventoryId].amount--;
			GameManager.Instance.playerController.player.hp+=resItem.param/100f;
			GameManager.Instance.playerController.player.food+=resItem.param/100f;
			GameManager.Instance.sndEat.Play();
			if (GameManager.Instance.playerController.player.hp > 1)
			{
				GameManager.Instance.playerController.player.hp = 1;
			}
			if (GameManager.Instance.playerController.player.food > 1)
			{
				GameManager.Instance.playerController.player.food = 1;
			}
			if (playerItems[inventoryId].amount <= 0)
			{
				// Removing a stack shifts every later stack down one index, which is why
				// InitInventory runs next to rewrite the cells.
				playerItems.RemoveAt(inventoryId);
			}
			this.InitInventory();
			GameManager.Instance.playerController.UpdatePlayerPanelStats();
			return;
		}
		else if (resItem.itemType == ItemType.WEAPON)
		{
			// A weapon resource type not listed here changes nothing.
			switch (resItem.resType)
			{
				case ResType.AXE_00:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.AXE);
					break;
				case ResType.BOW_02:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.BOW);
					break;
				case ResType.FISH_POD_10:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.FISHPOLE);
					break;
				case ResType.KNIFE_16:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.KNIFE);
					break;
				case ResType.PICK_21:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.PICK);
					break;
				case ResType.SWORD_28:
					GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.SWORD);
					break;
			}

			// Returning here keeps the new weapon instead of falling through to the ARM reset
			// below.
			return;
		}
		else if (resItem.itemType == ItemType.BUILDING)
		{
			GameManager.Instance.playerController.SetBuildMode(resItem);
			GameManager.Instance.panelPlayerInfo.SetActive(false);
			GameManager.Instance.canvasGame.enabled = false;
			GameManager.Instance.canvasControllers.enabled = true;
			GameManager.Instance.canvasGame.enabled = true;
		}
		// Reached for buildings and for any item type other than food and weapon.
		GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.ARM);

	}

	// Use this for initialization
	void Awake () {
		_instance = this;
	}
	void Start () {
	}
	
	private void LoadInventory()
	{
		Debug.LogWarning("Loading playerItems...");
		// Rebuilds the list from PlayerPrefs, reading one int per resource under its idKey.
		// Missing keys read as 0 and are skipped, and each restored stack also posts a pickup
		// message.
		playerItems=new List<Item>();
		foreach(ResourceItem item in ResourceManager.Instance.resources)
		{
			int val=PlayerPrefs.GetInt(item.idKey,0);
			if(val>0)
			{
				AddItem(item.resType,val);
			}
		}
	}

	public void AddItem(ResType resType, int num)
	{
		
		// Stacks by resource type, so the list holds at most one entry per type as long as items
		// enter only through AddItem. The count is added without a sign check.
		foreach(Item item in playerItems)
		{
			if(item.resType==resType)
			{
				item.amount+=num;
				
				Debug.Log(item.ToString()+" was added");
				MsgManager.Instance.AddMsg("+ "+num+" "+ResourceManager.Instance.GetResourceName(resType));
				return;
			}
		}
		Item i=new Item(resType,num);
		playerItems.Add(i);
		Debug.Log(i.ToString()+" was created and added");
		MsgManager.Instance.AddMsg("+ "+num+" "+ResourceManager.Instance.GetResourceName(resType));
	}

	public void AddItem(Item item)
	{
		if (item != null)
		{
			foreach(Item it in playerItems)
			{
				if(it.resType==item.resType)
				{
					it.amount+=item.amount;
					Debug.Log(it.ToString()+" was added");
					MsgManager.Instance.AddMsg("+ "+item.amount+" "+ResourceManager.Instance.GetResourceName(item.resType));
					return;
				}
			}
			// A new Item is stored instead of the argument, so later changes to the passed object
			// leave the inventory alone.
			Item i=new Item(item.resType,item.amount);
			playerItems.Add(i);
			Debug.Log(i.ToString()+" was created and added");
			MsgManager.Instance.AddMsg("+ "+item.amount+" "+ResourceManager.Instance.GetResourceName(item.resType));
		}

	}
	

}
