/*
 * Item detail panel. ShowItemInfo writes the given icon, title, description and amount into its UI
 * elements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Str_Island_Game
{
    public class ItemInfoPanel : MonoBehaviour
    {
        public Image itemIcon;
        public Text itemTitle;
        public Text itemAmount;
        public Text itemDescription;

        public void ShowItemInfo(Sprite icon, string title, string description, int amount, int index)
        {
            itemIcon.sprite = icon;
            itemTitle.text = title;
            // The amount is shown as plain decimal text, so a count of 12 reads '12' and the
            // default -1 reads '-1'.
            itemAmount.text = amount.ToString();
            itemDescription.text = description;
        }

        public void UseCurentItem()
        {

        }

        public void RemoveCurentItem()
        {

        }

        public void CloseItemInfoPanel()
        {

        }
    }
}
