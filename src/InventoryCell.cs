/*
 * Tells a tap from a long press on an inventory cell. Pointer down records the time. Releasing
 * before waitTime uses the item, while holding for waitTime opens its info panel and cancels the
 * use on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryCell : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public ResType resType;

	public int itemInventoryIndex;

	public GameObject cellGo;

	private float pressTime;

	private bool isWaitUse = true;

	private float waitTime = 1f;

	public InventoryCell()
	{
	}

	public void FixedUpdate()
	{
		// Real time is used so that a slowed timeScale does not stretch the hold; for example, 1
		// second stays 1 second at timeScale 0.1.
		if (!this.isWaitUse && Time.realtimeSinceStartup - this.pressTime >= this.waitTime)
		{
			this.isWaitUse = true;
			GameManager.Instance.ShowItemInfo(this.resType, this.itemInventoryIndex);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		this.isWaitUse = false;
		this.pressTime = Time.realtimeSinceStartup;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (!this.isWaitUse)
		{
			InventoryController.Instance.UseItem(this.itemInventoryIndex);
			this.isWaitUse = true;
		}
	}
}
