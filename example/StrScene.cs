/*
 * Builds the "str_island" scene in code for the Str_Island_Game scripts and registers it with
 * Engine under that name. Island first names layer 8 "Resource" and adds the game and resource
 * managers. It then lays out ground and three resources made from InventoryItem and
 * ResourceProfile assets created at run time. Next comes a player whose PlayerController is linked
 * to a camera, two layer masks, an inventory and a Weapon whose profile depends on the static
 * Weapon string. Last it builds what the scripts read on screen: a resource panel, HUD vitals and
 * a pause button, a message box fed by a message prefab, inventory slots fed by a slot prefab, a
 * touchpad and an item info panel. Weapon must be set before the scene loads, since it is read
 * only while Island runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Str_Island_Game;
using UnityStandardAssets.Characters.FirstPerson;
using VelneTix.Input;
using static Build;

/// <summary>
/// The "str_island" scene for the Str_Island_Game scripts: their managers, the player with one
/// weapon (Weapon: "axe", "bow" or "rod"), resources, water, messages, inventory slots, HUD,
/// touchpad and item info panel.
/// </summary>
public static class StrScene
{
    /// <summary>
    /// Tree and Rock sit on this layer, and the player's resource mask is built from its name; Lake
    /// uses layer 4 instead, so that mask leaves it out.
    /// </summary>
    public const int ResourceLayer = 8;
    /// <summary>
    /// Program sets this from its second argument; any value other than "bow" or "rod", the default
    /// "axe" included, gives the Slash animation and a reach of 1.5.
    /// </summary>
    public static string Weapon = "axe";

    public static void Register() { Engine.RegisterScene("str_island", Island); }

    static InventoryItem Item(string name, string description)
    {
        var item = ScriptableObject.CreateInstance<InventoryItem>();
        // The asset's object name, its Name and its Info.name all get the same string, and
        // Info.icon is the sprite of that name; the count starts at 1.
        item.name = item.Name = name;
        item.Info.name = name;
        item.Info.icon = Spr(name);
        item.Info.count = 1;
        item.Info.description = description;
        return item;
    }

    static ResourceProfile Profile(string name, int durability, float recovery, InventoryItem item, int min, int max)
    {
        var p = ScriptableObject.CreateInstance<ResourceProfile>();
        p.Name = name;
        p.maxDurability = durability;
        p.recoveryTime = recovery;
        // Each profile lists exactly one collectable item, with its min and max amount.
        p.collectableItems.Add(new ResourceInfo { name = item.Info.name, item = item, minAmount = min, maxAmount = max });
        return p;
    }

    static GameObject Resource(string name, ResourceProfile data, int layer, float x, float y, float z, float sx, float sy, float sz, bool needDestroy)
    {
        var go = Obj(name, null, x, y, z);
        go.layer = layer;
        go.AddComponent<MeshRenderer>();
        Box<BoxCollider>(go, sx, sy, sz);
        var r = go.AddComponent<ResourceItemBase>();
        Set(r, "data", data);
        r.needDestroy = needDestroy;
        return go;
    }

    static void Island()
    {
        // Naming the layer here, before the player is built, lets LayerMask.GetMask("Resource")
        // below find it.
        LayerMask.SetLayerName(ResourceLayer, "Resource");
        var gm = Obj("GameManager").AddComponent<Str_Island_Game.GameManager>();
        Obj("ResourceManager").AddComponent<Str_Island_Game.ResourceManager>();

        var ground = Obj("Ground", null, 0, -0.5f, 0);
        ground.tag = "Ground";
        Box<BoxCollider>(ground, 200, 1, 200);
        var wood = Item("Wood", "Wood from a tree.");
        var stone = Item("Stone", "A hard stone.");
        var fish = Item("Fish", "A fresh fish.");
        // Tree has durability 3, recovery 10 and gives 2 to 3 wood; Rock has 2, 10 and 1 to 2
        // stone; both have needDestroy true. Lake has durability 1, recovery 0 and one fish, with
        // needDestroy false.
        Resource("Tree", Profile("Tree", 3, 10f, wood, 2, 3), ResourceLayer, 0, 2, 2.2f, 1, 4, 1, true);
        Resource("Rock", Profile("Rock", 2, 10f, stone, 1, 2), ResourceLayer, 3, 0.5f, 0, 1, 1, 1, true);
        Resource("Lake", Profile("Lake", 1, 0f, fish, 1, 1), 4, -4, 0.1f, 0, 5, 1, 5, false);

        var player = Obj("Player", null, 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        var anim = player.AddComponent<Animator>();
        // The "Hit" animation event is mapped to DoHit, which PlayerController on this same object
        // receives and passes on to its play state.
        anim.events["Hit"] = "DoHit";
        var cam = Obj("PlayerCamera", player.transform, 0, 0.6f, 0);
        cam.tag = "MainCamera";
        // The first-person controller turns the player with Mouse X and tilts this child camera
        // with Mouse Y; the same camera's transform is also PlayerController's ray origin.
        player.AddComponent<RigidbodyFirstPersonController>().cam = cam.AddComponent<Camera>();
        var pc = player.AddComponent<Str_Island_Game.PlayerController>();
        pc.raycastTransform = cam.transform;
        pc.resourceMask = LayerMask.GetMask("Resource");
        pc.waterMask = LayerMask.GetMask("Water");
        pc.inventory = ScriptableObject.CreateInstance<InventoryContainer>();

        var profile = ScriptableObject.CreateInstance<WeaponProfile>();
        profile.Name = Weapon;
        profile.sprite = Spr(Weapon);
        profile.sfx = Clip(Weapon + "Swing");
        // This is a nested choice: "bow" gives Bow, "rod" gives Fishing and anything else gives
        // Slash; only the rod reaches 2 instead of 1.5.
        profile.animationType = Weapon == "bow" ? WeaponAnimationType.Bow : Weapon == "rod" ? WeaponAnimationType.Fishing : WeaponAnimationType.Slash;
        profile.damage.damageDistance = Weapon == "rod" ? 2f : 1.5f;
        profile.damage.damageSpeed = 0.5f;
        profile.damage.minDamage = 1;
        profile.damage.maxDamage = 2;
        var weaponGo = Obj("Weapon", cam.transform, 0.3f, -0.3f, 0.5f);
        pc.weapon = weaponGo.AddComponent<Str_Island_Game.Weapon>();
        pc.weapon.data = profile;
        pc.weapon.weaponAudioSource = weaponGo.AddComponent<AudioSource>();
        // One model object, a child of the weapon, serves both as the weapon's object and as the
        // profile's prefab.
        pc.weapon.weaponObject = profile.weaponPrefab = Obj(Weapon + "Model", weaponGo.transform);

        var rc = Canvas("Resource Canvas").gameObject.AddComponent<ResourceCanvas>();
        rc.resourcePanel = UI("ResourcePanel", rc.transform, false);
        rc.icon = Img("ResourceIcon", rc.resourcePanel.transform);
        rc.title = Txt("ResourceTitle", rc.resourcePanel.transform);
        rc.progress = Img("ResourceProgress", rc.resourcePanel.transform, Spr("bar"));

        var hudCanvas = Canvas("HUD").transform;
        var hud = UI("Vitals", hudCanvas).AddComponent<HUDCanvas>();
        hud.healthSlider = Img("Health", hud.transform, Spr("bar"));
        hud.energySlider = Img("Energy", hud.transform, Spr("bar"));
        hud.foodSlider = Img("Food", hud.transform, Spr("bar"));
        Btn("PauseButton", hudCanvas, gm.SwitchPause);

        // The message prefab is a root object outside every canvas and is kept out of the scene;
        // MessageBox gets its Message component, whose message field is the Text on the same
        // object.
        var message = Engine.Prefab(UI("Message", null));
        message.AddComponent<Message>().message = message.AddComponent<Text>();
        UI("MessageBox", hudCanvas).AddComponent<MessageBox>().messagePrefab = message.GetComponent<Message>();

        // The slot prefab's root holds the InventorySlotUI child; InventoryContainerUI is given
        // the root, and the inventory button calls its UpdateContainerUI.
        var slotPrefab = Engine.Prefab(UI("SlotRoot", null));
        var slot = UI("Slot", slotPrefab.transform).AddComponent<InventorySlotUI>();
        slot.itemIcon = Img("Icon", slot.transform);
        slot.itemTitle = Txt("Title", slot.transform);
        slot.itemAmountBack = Img("CountBack", slot.transform);
        slot.itemCount = Txt("Count", slot.itemAmountBack.transform);
        var slots = UI("InventorySlots", hudCanvas).AddComponent<InventoryContainerUI>();
        slots.itemSlotPrefab = slotPrefab;
        Btn("InventoryButton", hudCanvas, slots.UpdateContainerUI);

        var touchpad = UI("Touchpad", hudCanvas);
        touchpad.AddComponent<Image>();
        touchpad.AddComponent<MobileTouchpad>();

        var info = UI("ItemInfoPanel", hudCanvas).AddComponent<Str_Island_Game.ItemInfoPanel>();
        info.itemIcon = Img("InfoIcon", info.transform);
        info.itemTitle = Txt("InfoTitle", info.transform);
        info.itemAmount = Txt("InfoAmount", info.transform);
        info.itemDescription = Txt("InfoDescription", info.transform);
    }
}
