/*
 * Harvestable world resource driven by a ResourceProfile. It counts durability down from
 * maxDurability, shows progress on the shared panel named Resource Canvas, and puts items into the
 * player's inventory when used up by Collect or on a lucky catch from Fishing. At zero it turns
 * off its colliders and, when needDestroy is set, hides or destroys itself. While the game is not
 * paused, FixedUpdate then counts time and calls Initialize after recoveryTime to restore it.
 */
using UnityEngine;

namespace Str_Island_Game
{
    public class ResourceItemBase : MonoBehaviour, IInteractableEntity
    {
        [SerializeField] protected ResourceProfile data;
        public bool needDestroy = true;

        private ResourceCanvas uiPanel;
        private MeshRenderer mRenderer;
        private SphereCollider sCollider;
        private BoxCollider bCollider;

        private float curDurability;
        private float timeSinceDestroy;
        private bool _isDestroyd;

        public float currenProgress
        {
            get
            {
                // This is the fraction of durability left: 3 of a maxDurability of 5 gives 0.6,
                // and the float field avoids integer division.
                return curDurability / data.maxDurability;
            }
        }

        private void Awake()
        {
            // An active object with that name must exist when Awake runs, as Find only sees active
            // objects.
            if (uiPanel == null)
            {
                GameObject canvasObject = GameObject.Find("Resource Canvas");
                uiPanel = canvasObject.GetComponent<ResourceCanvas>();
            }

            mRenderer = GetComponent<MeshRenderer>();
            sCollider = GetComponent<SphereCollider>();
            bCollider = GetComponent<BoxCollider>();

            Initialize();
        }

        private void FixedUpdate()
        {
            // Recovery time advances only while the resource is destroyed and the game is not
            // paused.
            if (GameManager.Instance.IsPaused || !_isDestroyd)
            {
                return;
            }

            timeSinceDestroy += Time.deltaTime;
            // With a recoveryTime of 30, restoration happens on the first fixed step after more
            // than 30 s of unpaused time.
            if (timeSinceDestroy > data.recoveryTime)
            {
                Initialize();
            }
        }

        public void Initialize()
        {
            _isDestroyd = false;
            curDurability = data.maxDurability;

            // The renderer is turned back on only under needDestroy, which is the one case where
            // DestroySelf turned it off.
            if (needDestroy && mRenderer != null)
            {
                mRenderer.enabled = true;
            }

            if (sCollider != null)
            {
                sCollider.enabled = true;
            }

            if (bCollider != null)
            {
                bCollider.enabled = true;
            }
        }

        public void DestroySelf()
        {
            timeSinceDestroy = 0;
            _isDestroyd = true;

            // With needDestroy and a renderer, the object is only hidden so it can recover. With
            // needDestroy and no renderer, it is destroyed. Without needDestroy, it stays visible
            // and only loses its colliders.
            if (needDestroy && mRenderer != null)
            {
                mRenderer.enabled = false;
            }
            else if (needDestroy)
            {
                Destroy(gameObject);
            }

            // With its colliders off, the object drops out of the player's ray and overlap tests
            // until Initialize turns them back on.
            if (sCollider != null)
            {
                sCollider.enabled = false;
            }

            if (bCollider != null)
            {
                bCollider.enabled = false;
            }
        }

        public void ShowInfo()
        {
            // An exhausted resource opens no panel.
            if (curDurability <= 0)
            {
                return;
            }

            uiPanel.ShowResourceInfo(data, currenProgress);
        }

        public void UpdateInfo()
        {
            // At zero the panel is hidden, and the fill below is still set, to 0.
            if (curDurability <= 0)
            {
                uiPanel.HidePanel();
            }

            uiPanel.UpdateResourcePanel(currenProgress);
        }

        public void HideInfo()
        {
            uiPanel.HidePanel();
        }

        public void Collect(WeaponAnimationType weaponType)
        {
            // Bow and fishing-rod hits do not harvest, and a destroyed resource ignores hits until
            // it recovers.
            if (!_isDestroyd && weaponType != WeaponAnimationType.Bow && weaponType != WeaponAnimationType.Fishing)
            {
                // Each accepted hit removes one point, so a maxDurability of 5 takes 5 hits.
                curDurability--;
                UpdateInfo();

                if (curDurability <= 0)
                {
                    // Items are handed out before DestroySelf, which may destroy the object.
                    SpawnItems();
                    DestroySelf();
                }
            }
        }

        public void Fishing(WeaponAnimationType weaponType)
        {
            if (weaponType != WeaponAnimationType.Fishing)
            {
                GameManager.Instance.PrintMessage("I need a fishing rod...");
                return;
            }

            // Random.Range(0, 10) returns 0 to 9, and only 6 to 9 succeed, a 4 in 10 chance.
            int chance = Random.Range(0, 10);
            if (chance > 5)
            {
                SpawnItems();
            }
            else
            {
                GameManager.Instance.PrintMessage("Bad luck... No fish.");
            }
        }

        public void Use()
        {
        }

        public void SpawnItems()
        {
            foreach (var resource in data.collectableItems)
            {
                // The item asset is cloned so that setting the count changes the copy, not the
                // asset; each call draws a fresh amount from ResourceInfo.Amount.
                InventoryItem item = Instantiate(resource.item);
                item.Info.count = resource.Amount;

                // Add merges the copy into a held stack with the same name if one exists.
                ResourceManager.Instance.Player.inventory.Add(item);
                // The message reports the drawn amount, so a count of 3 ends in 'x 3'.
                GameManager.Instance.PrintMessage(string.Format("New Item '{0}' x {1}", item.Info.name, item.Info.count));
            }
        }
    }
}
