using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Str_Island_Game
{
    public class InventoryContainerUI : MonoBehaviour
    {
        public InventoryContainer inventory
        {
            get
            {
                // This always reads the current player's inventory through the resource manager.
                return ResourceManager.Instance.Player.inventory;
            }
        }

        public int slotsMinCount = 12;
        public int slotsAddAmount = 3;

        public List<InventorySlotUI> uiSlots;

        public RectTransform myRTransform;

        public GameObject itemSlotPrefab;

        private GameObject tmpGO;

        /// <summary>
        /// Start with the minimum slot count, then fill the slots from the inventory.
        /// </summary>
        private void Awake()
        {
            myRTransform = GetComponent<RectTransform>();

            uiSlots = new List<InventorySlotUI>();
            for (int i = 0; i < slotsMinCount; i++)
            {
                uiSlots.Add(CreateEmptySlot());
            }

            UpdateContainerUI();
        }

        public void UpdateContainerUI()
        {
            if (inventory != null)
            {
                CheckInventoryCapacity();
            }
            else
            {
                CheckSlotsCapacity();
                ClearSlots();
            }
        }

        /// <summary>
        /// Grows the slot list in whole blocks of slotsAddAmount, then copies the items into the
        /// first slots in order and clears the rest. It runs on every call, as the items may have
        /// changed while their count stayed the same.
        /// </summary>
        private void CheckInventoryCapacity()
        {
            if(uiSlots.Count > inventory.Items.Count)
            {
                // When shrinking, cut back to the minimum count; the blocks that the items still
                // need are added again below.
                CheckSlotsCapacity();
            }
            if (uiSlots.Count < inventory.Items.Count)
            {
                // Round the shortfall up to a multiple of the block size. Example: 12 slots and 16
                // items gives a shortfall of 4, which rounds up to 6 new slots with a block of 3.
                int val = inventory.Items.Count - uiSlots.Count;

                int i = val / slotsAddAmount;
                if (val % slotsAddAmount > 0)
                {
                    i++;
                }

                i *= slotsAddAmount;

                for (int j = 0; j < i; j++)
                {
                    uiSlots.Add(CreateEmptySlot());
                }
            }

            for (int i = 0; i < uiSlots.Count; i++)
            {
                uiSlots[i].Item = i < inventory.Items.Count ? inventory.Items[i] : null;
            }
        }

        /// <summary>
        /// Trims to the minimum, destroying the trimmed slots' objects; with no inventory every slot
        /// is then blanked.
        /// </summary>
        private void CheckSlotsCapacity()
        {
            if (uiSlots.Count > slotsMinCount)
            {
                for (int i = slotsMinCount; i < uiSlots.Count; i++)
                {
                    Destroy(uiSlots[i].transform.parent.gameObject);
                }
                uiSlots.RemoveRange(slotsMinCount, uiSlots.Count - slotsMinCount);
            }
        }

        private void ClearSlots()
        {
            for (int i = 0; i < uiSlots.Count; i++)
            {
                if (uiSlots[i] == null)
                {
                    uiSlots[i] = CreateEmptySlot();
                }
                else
                {
                    uiSlots[i].Item = null;
                }
            }
        }

        /// <summary>
        /// The slot component may sit below the prefab root. The root, as the slot's parent, is the
        /// part put under this panel, and it keeps its local layout.
        /// </summary>
        private InventorySlotUI CreateEmptySlot()
        {
            tmpGO = Instantiate(itemSlotPrefab);
            InventorySlotUI uiSlot = tmpGO.GetComponentInChildren<InventorySlotUI>();
            uiSlot.GetComponent<RectTransform>().parent.SetParent(myRTransform, false);
            uiSlot.Item = null;

            return uiSlot;
        }
    }
}
