/*
 * Keeps the crafting recipes by category and a table of resource entries, and drives both the
 * crafting UI and the player's ray-based gathering. A category tab calls ShowRecBtn, which
 * highlights that tab and has InitRecepies fill the slot grid. A slot click opens the two- or
 * three-ingredient panel through OpenRecipePanel, and that panel's craft button runs
 * StartCraftProgress, which takes the ingredients from InventoryController, adds the result and
 * refreshes the grid. currentRecipiesMenu is the shared state that picks which recipe array each
 * of these steps reads. The ray methods cast from the player camera and return or harvest the Res
 * they hit, and the Get* lookups read resources by type.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{
	public enum RecipiesType
	{
		TOOLS,
		WEAPONS,
		POTIONS,
		HOUSE
	}

	/// <summary>
	/// Set in Awake, so Instance is null for any caller that runs before this component wakes.
	/// </summary>
	private static ResourceManager _instance;
	public static ResourceManager Instance { get { return _instance; } }

	public Sprite emptyCell;

	public Recipe[] recipiesTools;
	public Recipe[] recipiesWeapons;
	public Recipe[] recipiesPotions;
	public Recipe[] recipiesHouse;

	public Image btnTools;
	public Image btnWeapons;
	public Image btnPotions;
	public Image btnHouse;

	/// <summary>
	/// The selected category, which InitRecepies, GetRecipe and the craft coroutine all read to
	/// choose the recipe array; a slot index only has meaning within this category.
	/// </summary>
	public RecipiesType currentRecipiesMenu;

	public ResourceItem[] resources;

	public GameObject[] slots;

	[Header ("REC 2 Panel")]
	public GameObject btn_r2_rec_0;
	public GameObject btn_r2_rec_1;
	public GameObject btn_r2_rec_res;

	public GameObject btn_r2_craft;
	public GameObject btn_r2_cancel;

	public GameObject r2_panel;

	[Header ("REC 3 Panel")]
	public GameObject btn_r3_rec_0;
	public GameObject btn_r3_rec_1;
	public GameObject btn_r3_rec_2;
	public GameObject btn_r3_rec_res;

	public GameObject btn_r3_craft;
	public GameObject btn_r3_cancel;

	public GameObject r3_panel;

	void Awake ()
	{
		_instance = this;

		Debug.LogWarning ("ResourceManager init...");

		// Each tab button passes its own fixed category to ShowRecBtn.
		btnTools.GetComponent<Button> ().onClick.AddListener (() => {
			ShowRecBtn (RecipiesType.TOOLS);
		});

		btnWeapons.GetComponent<Button> ().onClick.AddListener (() => {
			ShowRecBtn (RecipiesType.WEAPONS);
		});

		btnPotions.GetComponent<Button> ().onClick.AddListener (() => {
			ShowRecBtn (RecipiesType.POTIONS);
		});

		btnHouse.GetComponent<Button> ().onClick.AddListener (() => {
			ShowRecBtn (RecipiesType.HOUSE);
		});
	}

	public void ShowRecBtn (RecipiesType recType)
	{
		currentRecipiesMenu = recType;

		// The chosen tab gets alpha 1 and the other three get alpha 0, so only the active tab's
		// image is visible.
		switch (recType) {
		case RecipiesType.TOOLS:
			btnTools.color = new Color (1, 1, 1, 1);
			btnWeapons.color = new Color (1, 1, 1, 0);
			btnPotions.color = new Color (1, 1, 1, 0);
			btnHouse.color = new Color (1, 1, 1, 0);
			break;
		case RecipiesType.WEAPONS:
			btnTools.color = new Color (1, 1, 1, 0);
			btnWeapons.color = new Color (1, 1, 1, 1);
			btnPotions.color = new Color (1, 1, 1, 0);
			btnHouse.color = new Color (1, 1, 1, 0);
			break;
		case RecipiesType.POTIONS:
			btnTools.color = new Color (1, 1, 1, 0);
			btnWeapons.color = new Color (1, 1, 1, 0);
			btnPotions.color = new Color (1, 1, 1, 1);
			btnHouse.color = new Color (1, 1, 1, 0);
			break;
		case RecipiesType.HOUSE:
			btnTools.color = new Color (1, 1, 1, 0);
			btnWeapons.color = new Color (1, 1, 1, 0);
			btnPotions.color = new Color (1, 1, 1, 0);
			btnHouse.color = new Color (1, 1, 1, 1);
			break;
		default:
			break;
		}

		// The grid is rebuilt after every tab change so the slots match the new category.
		InitRecepies ();
	}

	public void InitRecepies ()
	{
		// Resets the view to the slot grid and hides both recipe panels.
		GameManager.Instance.panelSlots.SetActive (true);
		r2_panel.SetActive (false);
		r3_panel.SetActive (false);

		// Tools is the fallback if the switch matches no case.
		Recipe[] recipiesCurrent = recipiesTools;
		
		switch (currentRecipiesMenu) {
		case RecipiesType.TOOLS:
			recipiesCurrent = recipiesTools;
			break;
		case RecipiesType.WEAPONS:
			recipiesCurrent = recipiesWeapons;
			break;
		case RecipiesType.POTIONS:
			recipiesCurrent = recipiesPotions;
			break;
		case RecipiesType.HOUSE:
			recipiesCurrent = recipiesHouse;
			break;
		default:
			break;
		}

		// Slots beyond the recipe count are blanked with emptyCell and empty text, and recipes
		// beyond the slot count are never shown.
		for (int i = 0; i < slots.Length; i++) {

			if (i < recipiesCurrent.Length) {
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().enabled = true;
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = GetResourceIcon (recipiesCurrent [i].result.resType);
				slots [i].transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipiesCurrent [i].result.resType);
				// Old listeners are cleared first because this method runs on every tab change and
				// after every craft; without this, one click would fire several handlers.
				slots [i].GetComponent<Button> ().onClick.RemoveAllListeners ();
				// A per-iteration copy of i is needed because the for-loop variable is shared, and
				// the closures would otherwise all see its final value.
				int id = i;

				// Uncraftable recipes still get a click handler, so their panel opens for viewing,
				// but the slot icon is dimmed to half grey and the craft button in the panel stays
				// inactive.
				if (CanCraft (recipiesCurrent [i])) {
					slots [i].GetComponent<Button> ().onClick.AddListener (() => {
						BtnClicked (id, true);
						return;
					});
				} else {
					slots [i].GetComponent<Button> ().onClick.AddListener (() => {
						BtnClicked (id, false);
						return;
					});
					slots [i].transform.FindChild ("Image").GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
				}

			} else {
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().enabled = false;
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.5f);
				slots [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = emptyCell;
				slots [i].transform.FindChild ("Text").GetComponent<Text> ().text = "";
			}
		}
	}

	/// <summary>
	/// Starts from the number of ingredients and counts down once for each ingredient matched by a
	/// player item of the same type that holds at least the needed amount; it returns true when the
	/// count reaches zero. For example, a recipe needing 2 timber and 1 stone, with the player
	/// holding 3 timber and no stone, goes from 2 to 1, so the result is false. A recipe with no
	/// items counts as craftable.
	/// </summary>
	private bool CanCraft (Recipe recipe)
	{
		int needItemCount = recipe.items.Length;
		
		foreach (RecItem rItem in recipe.items) {
			foreach (Item playerItem in InventoryController.Instance.playerItems) {
				if (rItem.itemType == playerItem.resType) {
					if (rItem.itemNum <= playerItem.amount) {
						needItemCount--;
					}
				}	
			}
		}

		if (needItemCount == 0) {
			return true;
		}
		
		return false;
	}

	void BtnClicked (int id, bool isCanCraft)
	{
		Debug.LogError ("BUTTON " + id);
		OpenRecipePanel (id, isCanCraft);
	}

	/// <summary>
	/// Hides the slot grid and fills the panel that matches the ingredient count, exactly two or
	/// exactly three; id is the slot index within currentRecipiesMenu.
	/// </summary>
	public void OpenRecipePanel (int id, bool isCanCraft)
	{
		GameManager.Instance.panelSlots.SetActive (false);
		Recipe recipe = GetRecipe (id, currentRecipiesMenu);
		
		if (recipe.items.Length == 2) {
			r2_panel.SetActive (true);

			// Listeners are always removed here, so when isCanCraft is false the dimmed craft
			// button does nothing; the cancel button is rewired on each call so that handlers do
			// not stack.
			btn_r2_craft.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (isCanCraft) {
				btn_r2_craft.GetComponent<Button> ().onClick.AddListener (() => {
					int _id=id;
					ShowCraftProgress (_id);
				});
				btn_r2_craft.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			} else {
				btn_r2_craft.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			}

			btn_r2_cancel.GetComponent<Button> ().onClick.RemoveAllListeners ();
			btn_r2_cancel.GetComponent<Button> ().onClick.AddListener (() => {
				ButtonCraftCancel ();
			});

			btn_r2_rec_0.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.items [0].itemType);
			btn_r2_rec_1.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.items [1].itemType);
			btn_r2_rec_res.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.result.resType);

			btn_r2_rec_0.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.items [0].itemType);
			btn_r2_rec_1.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.items [1].itemType);
			btn_r2_rec_res.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.result.resType);

			// The quantity labels sit in the first child of each button's Image child: the
			// required amount for ingredients and the produced amount for the result.
			btn_r2_rec_0.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.items [0].itemNum.ToString ();
			btn_r2_rec_1.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.items [1].itemNum.ToString ();
			btn_r2_rec_res.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.result.amount.ToString ();

			// The result's description comes from its resources entry and is null if no entry
			// matches.
			r2_panel.transform.FindChild ("Info").GetComponent<Text> ().text = GetResourceInfo (recipe.result.resType);
		}
		if (recipe.items.Length == 3) {
			r3_panel.SetActive (true);

			btn_r3_craft.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (isCanCraft) {
				btn_r3_craft.GetComponent<Button> ().onClick.AddListener (() => {
					int _id=id;
					ShowCraftProgress (_id);
				});
				btn_r3_craft.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			} else {
				btn_r3_craft.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			}

			btn_r3_cancel.GetComponent<Button> ().onClick.RemoveAllListeners ();
			btn_r3_cancel.GetComponent<Button> ().onClick.AddListener (() => {
				ButtonCraftCancel ();
			});

			btn_r3_rec_0.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.items [0].itemType);
			btn_r3_rec_1.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.items [1].itemType);
			btn_r3_rec_2.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.items [2].itemType);
			btn_r3_rec_res.transform.FindChild ("resImg").GetComponent<Image> ().sprite = GetResourceIcon (recipe.result.resType);

			btn_r3_rec_0.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.items [0].itemType);
			btn_r3_rec_1.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.items [1].itemType);
			btn_r3_rec_2.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.items [2].itemType);
			btn_r3_rec_res.transform.FindChild ("Text").GetComponent<Text> ().text = GetResourceName (recipe.result.resType);

			btn_r3_rec_0.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.items [0].itemNum.ToString ();
			btn_r3_rec_1.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.items [1].itemNum.ToString ();
			btn_r3_rec_2.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.items [2].itemNum.ToString ();
			btn_r3_rec_res.transform.FindChild ("Image").GetChild (0).GetComponent<Text> ().text = recipe.result.amount.ToString ();

			r3_panel.transform.FindChild ("Info").GetComponent<Text> ().text = GetResourceInfo (recipe.result.resType);
		}
	}

	void ButtonCraftCancel ()
	{
		GameManager.Instance.panelSlots.SetActive (true);
		r2_panel.SetActive (false);
		r3_panel.SetActive (false);
	}

	/// <summary>
	/// Picks the category array the same way InitRecepies does, falling back to tools, and indexes
	/// it directly; an id outside that array throws IndexOutOfRangeException.
	/// </summary>
	public Recipe GetRecipe (int id, RecipiesType recType)
	{
		Recipe[] recipiesCurrent = recipiesTools;

		switch (recType) {
		case RecipiesType.TOOLS:
			recipiesCurrent = recipiesTools;
			break;
		case RecipiesType.WEAPONS:
			recipiesCurrent = recipiesWeapons;
			break;
		case RecipiesType.POTIONS:
			recipiesCurrent = recipiesPotions;
			break;
		case RecipiesType.HOUSE:
			recipiesCurrent = recipiesHouse;
			break;
		default:
			break;
		}

		return recipiesCurrent [id];
	}

	void ShowCraftProgress (int recId)
	{
		// Started by name, with recId passed as the coroutine's single argument.
		StartCoroutine ("StartCraftProgress", recId);
	}

	/// <summary>
	/// Hides the panels, shows and fills the progress bar, then applies the craft and returns to
	/// the refreshed grid.
	/// </summary>
	IEnumerator StartCraftProgress (int recId)
	{
		r2_panel.SetActive (false);
		r3_panel.SetActive (false);

		GameManager.ShowAD ();
		GameManager.Instance.ShowCraftProgress (true);
		GameManager.Instance.sndCraft.Play ();

		float c = 0;

		// c grows by five times the frame time, so the bar fills in about 0.2 seconds; at 60 fps
		// each frame adds about 0.083, and the loop runs about 13 frames.
		while (c <= 1) {
			GameManager.Instance.craftProgress.fillAmount = c;
			yield return null;

			c += Time.deltaTime * 5;
		}
		
		// The recipe is looked up again from currentRecipiesMenu as it stands when the bar
		// finishes.
		Recipe rec = GetRecipe (recId, currentRecipiesMenu);
		
		// Each ingredient's count is subtracted from every player item of that type.
		foreach (RecItem ritem in rec.items) {
			foreach (Item item in InventoryController.Instance.playerItems) {
				if (ritem.itemType == item.resType) {
					item.amount -= ritem.itemNum;
				}
			}
		}

		InventoryController.Instance.AddItem (rec.result);
		GameManager.Instance.playerController.player.statCraftedItems++;
		GameManager.Instance.ShowCraftProgress (false);
		GameManager.Instance.panelSlots.SetActive (true);
		r2_panel.SetActive (false);
		r3_panel.SetActive (false);

		// Rebuilds the grid so that craftability and dimming reflect the reduced inventory.
		InitRecepies ();
	}
	
	/// <summary>
	/// Spawns the prefab of every resources entry with this type at the given position and
	/// rotation. It returns true if at least one was spawned and logs an error for any matching
	/// entry that has no prefab.
	/// </summary>
	public bool PutResourceInPoint (ResType resType, Vector3 position, Quaternion rotation)
	{
		bool result = false;
		
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				if (item.prefab != null) {
					Instantiate (item.prefab, position, rotation);
					result = true;
				} else {
					Debug.LogError ("Prefab" + item.resType + " is not found");
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Casts from the player camera along its forward direction up to distance. It returns the
	/// enabled Res on a collider tagged Res, or null when nothing is hit, the tag differs, or the
	/// component is missing or disabled.
	/// </summary>
	public Res GetResFromRay (float distance)
	{
		RaycastHit hit;
		
		Res result = null;
		if (Physics.Raycast (GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward, out hit, distance)) {
			if (hit.collider.tag == "Res") {
				Res res = hit.collider.GetComponent<Res> ();
					
				if (res != null && res.enabled) {
					result = res;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Uses the same ray as GetResFromRay but acts on the hit: it plays a chop or mine sound, then
	/// either wears the resource down or sends it Use. It returns an item only on the hit that
	/// finishes the resource; the caller receives that item, while fiber from timber goes straight
	/// into the inventory.
	/// </summary>
	public Item GetItemFromRay (float distance, int force)
	{
		RaycastHit hit;
		
		Item result = null;
		if (Physics.Raycast (GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward, out hit, distance)) {

			if (hit.collider.tag == "Res") {
				Res res = hit.collider.GetComponent<Res> ();
					
				if (res != null && res.enabled) {
					if (res.resType == ResType.TIMBER_30) {
						GameManager.Instance.sndCutTree.Play ();
					} else if (res.resType == ResType.STONE_26 || res.resType == ResType.COAL_06 || res.resType == ResType.FLINT_11) {
						GameManager.Instance.sndMine.Play ();
					} else {
						GameManager.Instance.sndCutTree.Play ();
					}

					// Non-usable resources lose force on each hit; for example, useCountToDestroy
					// 5 with force 2 goes to 3, then 1, then -1, so the third hit yields the item.
					if (!res.canUsing) {
						res.useCountToDestroy -= force;
						if (res.useCountToDestroy <= 0) {
							// Disabling comes first so that later casts skip this Res, since both
							// ray methods require it to be enabled.
							res.enabled = false;
							Item item = new Item (res.resType, res.Amount);
							result = item;
							//Вынимаем волокна
							if (res.resType == ResType.TIMBER_30) {
								// Integer Random.Range excludes its maximum, so this yields 1 or 2
								// fiber.
								int fiberCount = Random.Range (1, 3);

								if (fiberCount > 0) {
									InventoryController.Instance.AddItem (new Item (ResType.FIBER_08, fiberCount));
								}
							}
							res.Delete ();
						}
					} else {
						res.SendMessage ("Use");
					}
				}
			}

			// Checked independently of the Res branch, so a Boat hit sends Use and the method
			// returns null.
			if (hit.collider.tag == "Boat") {
				hit.collider.gameObject.SendMessage ("Use");
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// This and the lookups below scan resources linearly and return data from the first entry
	/// whose type matches; with no match they return null, ItemType.RESOURCE or 0.
	/// </summary>
	public ResourceItem GetResourceItem (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item;
			}
		}
		return null;
	}
	
	public string GetResourceInfo (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.description;
			}
		}
		return null;
	}

	public string GetResourceName (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.name;
			}
		}
		return null;
	}

	public string GetResourceIdKey (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.idKey;
			}
		}
		return null;
	}
	
	public ItemType GetResourceItemType (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.itemType;
			}
		}
		return ItemType.RESOURCE;
	}
	
	public int GetResourceParam (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.param;
			}
		}
		return 0;
	}
	
	public Sprite GetResourceIcon (ResType resType)
	{
		foreach (ResourceItem item in resources) {
			if (item.resType == resType) {
				return item.icon;
			}
		}
		return null;
	}
}
