/*
 * One inventory slot in the UI. Assigning Item redraws the icon, title and count, or blanks them
 * all when the value is null. A pointer press on the slot calls UseItem on the item it holds, and
 * the other pointer handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventorySlotUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IDropHandler
{
    public Image itemIcon;
    public Text itemTitle;
    public Text itemCount;
    public Image itemAmountBack;

    [SerializeField] private InventoryItem _item;
    public InventoryItem Item
    {
        get
        {
            return _item;
        }
        set
        {
            _item = value;
            // Null clears the visuals by tinting them transparent, and the slot object itself
            // stays active.
            if (_item == null)
            {
                ClearSelfUI();
            }
            else
            {
                _item = value;
                UpdateSelfUI();
            }
        }
    }

    private RectTransform myRectTransform;
    private Vector3 startPos;

    void Awake ()
    {
        myRectTransform = GetComponent<RectTransform>();
	}

    #region IPointer Interface Realisation

    public void OnPointerDown(PointerEventData eventData)
    {
        // This acts on press, not on release or click, and UseItem ignores an empty slot.
        UseItem();
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
    }

    #endregion

    /// <summary>
    /// A count of one or below, such as the default -1, hides the number and its backdrop.
    /// </summary>
    private void UpdateSelfUI()
    {
        itemIcon.sprite = Item.Info.icon;
        // White undoes the transparent tint that ClearSelfUI leaves on the icon.
        itemIcon.color = Color.white;
        itemTitle.text = Item.Info.name;
        if (Item.Info.count > 1)
        {
            itemCount.text = Item.Info.count.ToString();
            itemAmountBack.color = Color.white;
        }
        else
        {
            itemCount.text = string.Empty;
            itemAmountBack.color = Color.clear;
        }
    }

    private void ClearSelfUI()
    {
        itemIcon.sprite = null;
        // The transparent tint hides the image while the Image component stays enabled.
        itemIcon.color = Color.clear;
        itemTitle.text = string.Empty;
        itemCount.text = string.Empty;
        itemAmountBack.color = Color.clear;
    }

    public void UseItem()
    {
        if (_item != null)
        {
            _item.UseItem();
        }
    }

    public void ShowItemInfo()
    {

    }

}
