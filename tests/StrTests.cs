/*
 * Tests for the str_island scene: pause, resource collection, fishing, the message box, inventory
 * slots, the HUD, item info and the touchpad axes. Scene picks the starting weapon through
 * StrScene.Weapon before each start. The player is read from that scene's ResourceManager rather
 * than the other game's GameManager.
 */
using System.Linq;
using Str_Island_Game;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class StrTests
{
    static Str_Island_Game.PlayerController Player { get { return Str_Island_Game.ResourceManager.Instance.Player; } }

    static ResourceItemBase Res(string name) { return Play.Go(name).GetComponent<ResourceItemBase>(); }

    /// <summary>
    /// The weapon must be set before Play.Start, since it is read when the scene is built.
    /// </summary>
    static void Scene(string prefs, string weapon = "axe")
    {
        StrScene.Weapon = weapon;
        Play.Start("str_island", prefs);
        Play.Run("wait 0.6");
    }

    /// <summary>
    /// Builds a loose inventory item with the given name and count, for adding straight to the
    /// inventory.
    /// </summary>
    static InventoryItem Item(string name, int count)
    {
        var item = ScriptableObject.CreateInstance<InventoryItem>();
        item.Info.name = name;
        item.Info.count = count;
        return item;
    }

    [Fact]
    public void J21_PauseFlipsAndStopsCooldownAndRecovery()
    {
        Scene("j21");
        Play.Run("click PauseButton");
        Assert.True(Str_Island_Game.GameManager.Instance.IsPaused);
        // While paused, the attack timer does not advance; the Pause button resumes it.
        float t = Player.weapon.timeSinceAttack;
        Play.Run("wait 1");
        Assert.Equal(t, Player.weapon.timeSinceAttack);
        Play.Run("button Pause");
        Assert.False(Str_Island_Game.GameManager.Instance.IsPaused);
        Play.Run("wait 0.1");
        Assert.True(Player.weapon.timeSinceAttack > t);
        var rock = Res("Rock");
        rock.DestroySelf();
        Str_Island_Game.GameManager.Instance.SwitchPause();
        // Twelve paused seconds leave the rock hidden, while 10.1 unpaused seconds bring it back.
        // The respawn timer therefore runs only while unpaused.
        Play.Run("wait 12");
        Assert.False(rock.GetComponent<MeshRenderer>().enabled);
        Str_Island_Game.GameManager.Instance.SwitchPause();
        Play.Run("wait 10.1");
        Assert.True(rock.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void J22_LookShowsResourceAndHitsCollectIt()
    {
        Scene("j22");
        Assert.Contains("ResourceTitle: Tree", Play.Screen());
        Play.Run("look 0 1.6 -5");
        Assert.DoesNotContain("ResourceTitle", Play.Screen());
        Play.Run("look 0 2 2.2", "button Fire1");
        Assert.Contains("Hit", Player.anim.triggers);
        Play.Run("wait 0.1");
        // The first hit takes the tree from 1 to 0.67. A second hit 0.1 seconds later is inside
        // the cooldown and changes nothing.
        Assert.Contains("ResourceProgress [bar fill 0.67]", Play.Screen());
        Play.Run("button Fire1", "wait 0.1");
        Assert.Contains("ResourceProgress [bar fill 0.67]", Play.Screen());
        // Two more hits, spaced past the cooldown, take progress from 0.67 through 0.33 to 0 and
        // collect the tree.
        Play.Run("wait 0.5", "button Fire1", "wait 0.6", "button Fire1", "wait 0.1");
        var wood = Player.inventory.Items.Single();
        Assert.Equal("Wood", wood.Info.name);
        Assert.InRange(wood.Info.count, 2, 3);
        Assert.Contains("Message(Clone): New Item 'Wood' x " + wood.Info.count, Play.Screen());
        var tree = Res("Tree");
        Assert.False(tree.GetComponent<MeshRenderer>().enabled);
        Assert.False(tree.GetComponent<BoxCollider>().enabled);
        // After 10.1 seconds the tree is back with progress reset to 1.
        Play.Run("wait 10.1");
        Assert.True(tree.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1f, tree.currenProgress);
        // Looking at water names it even with no weapon.
        Player.weapon = null;
        Play.Run("goto -1 1 0", "look -2.5 0.1 0", "wait 0.1");
        Assert.Contains("ResourceTitle: Lake", Play.Screen());
    }

    [Fact]
    public void J22_WaterWantsARodAndBowAndRodDoNotCollect()
    {
        Scene("j22water");
        Play.Run("look -3 0.1 0", "wait 0.1", "button Fire1", "wait 0.1");
        Assert.Contains("I need a fishing rod...", Play.Screen());
        Scene("j22rod", "rod");
        int fish = 0;
        for (int i = 0; i < 20; i++)
        {
            Play.Run("look -3 0.1 0", "button Fire1", "wait 0.6");
            fish = Player.inventory.Items.Sum(x => x.Info.count);
        }
        // Across 20 casts, at least one catches a fish and at least one fails.
        Assert.InRange(fish, 1, 19);
        Assert.Contains("Bad luck... No fish.", Play.Screen());
        Play.Run("look 0 2 2.2", "wait 0.1", "button Fire1", "wait 0.6");
        // Neither the rod nor the bow lowers a tree's progress.
        Assert.Equal(1f, Res("Tree").currenProgress);
        Scene("j22bow", "bow");
        Play.Run("look 0 2 2.2", "wait 0.1", "button Fire1", "wait 0.6");
        Assert.Equal(1f, Res("Tree").currenProgress);
    }

    [Fact]
    public void J23_MessagesNewestFirstFadeAndGo()
    {
        Scene("j23");
        Str_Island_Game.GameManager.Instance.PrintMessage("first");
        Play.Run("wait 1");
        Str_Island_Game.GameManager.Instance.PrintMessage("second");
        Play.Run("wait 1.5");
        var box = Play.Go("MessageBox").transform;
        Assert.Equal("second", box.GetChild(0).GetComponent<Message>().message.text);
        // At 2.5 seconds the older message is at half alpha and sits below the newer one.
        Assert.Equal(0.5f, box.GetChild(1).GetComponent<Message>().message.color.a, 1);
        Play.Run("wait 2.6");
        // At 5.1 seconds the first message is gone while the second, 4.1 seconds old, remains; at
        // 6.1 seconds both are gone.
        Assert.Equal(1, box.childCount);
        Play.Run("wait 1");
        Assert.Equal(0, box.childCount);
    }

    [Fact]
    public void J24_SlotsGrowInBlocksOfThreeAndShowItems()
    {
        Scene("j24");
        var ui = (InventoryContainerUI)Object.FindObjectOfType(typeof(InventoryContainerUI));
        // The UI starts with 12 slots. Adding Wood twice stacks 2+3 into one entry of 5.
        Assert.Equal(12, ui.uiSlots.Count);
        Player.inventory.Add(Item("Wood", 2));
        Player.inventory.Add(Item("Wood", 3));
        Player.inventory.Add(Item("Stone", 1));
        Assert.Equal(2, Player.inventory.Items.Count);
        Assert.Equal(5, Player.inventory.Items[0].Info.count);
        for (int i = 0; i < 14; i++) Player.inventory.Add(Item("Thing" + i, 1));
        Play.Run("click InventoryButton");
        // Sixteen items need 18 slots, the next multiple of three.
        Assert.Equal(18, ui.uiSlots.Count);
        Assert.Equal("5", ui.uiSlots[0].itemCount.text);
        // A count of 1 shows no number and a clear backing, and empty slots get a clear icon.
        Assert.Equal("", ui.uiSlots[1].itemCount.text);
        Assert.Equal(Color.clear, ui.uiSlots[1].itemAmountBack.color);
        Assert.Equal("Stone", ui.uiSlots[1].itemTitle.text);
        Assert.Equal(Color.clear, ui.uiSlots[17].itemIcon.color);
        Play.Run("press Slot#0");
        Player.inventory.RemoveItems(Player.inventory.Items.Skip(14).ToList());
        Play.Run("click InventoryButton");
        // Fourteen items shrink the UI to 15 slots, and child objects are destroyed along with
        // them.
        Assert.Equal(15, ui.uiSlots.Count);
        Assert.Equal(15, ui.transform.childCount);
        Player.inventory.RemoveItems(Player.inventory.Items.Skip(5).ToList());
        Play.Run("click InventoryButton");
        // Five items still keep the 12-slot minimum.
        Assert.Equal(12, ui.transform.childCount);
        Assert.Equal("", ui.uiSlots[5].itemTitle.text);
        for (int i = 0; i < 7; i++) Player.inventory.Add(Item("More" + i, 1));
        Play.Run("click InventoryButton");
        Assert.Equal("More6", ui.uiSlots[11].itemTitle.text);
        // Only errors whose text mentions JSON are allowed.
        Assert.DoesNotContain(Engine.Errors, e => !e.Contains("JSON"));
    }

    [Fact]
    public void J25_J27_HudFractionsAndItemInfo()
    {
        Scene("j25");
        var hud = (HUDCanvas)Object.FindObjectOfType(typeof(HUDCanvas));
        hud.UpdateHUD(new VitalParams { Health = 200, Energy = 50, Food = 10 }, new VitalParams { Health = 50, Energy = 25, Food = 10 });
        // Each bar is the current value over the maximum: 50/200 = 0.25, 25/50 = 0.5 and 10/10 =
        // 1.
        Assert.Contains("Health [bar fill 0.25]\n  Energy [bar fill 0.50]\n  Food [bar fill 1.00]", Play.Screen());
        var info = (Str_Island_Game.ItemInfoPanel)Object.FindObjectOfType(typeof(Str_Island_Game.ItemInfoPanel));
        info.ShowItemInfo(Build.Spr("Wood"), "Wood", "Wood from a tree.", 4, 0);
        Assert.Contains("InfoIcon [Wood fill 1.00]\n  InfoTitle: Wood\n  InfoAmount: 4\n  InfoDescription: Wood from a tree.", Play.Screen());
    }

    [Fact]
    public void J26_TouchpadDragTurnsTheView()
    {
        Scene("j26");
        Play.Run("drag Touchpad 30 40");
        // Each axis value is the drag component divided by 50, the drag's length: 30/50 = 0.6 and
        // 40/50 = 0.8.
        Assert.Equal(0.6f, CrossPlatformInputManager.GetAxis("Mouse X"), 3);
        Assert.Equal(0.8f, CrossPlatformInputManager.GetAxis("Mouse Y"), 3);
        Play.Run("wait 0.5");
        Assert.True(Player.transform.eulerAngles.y > 1f);
        Play.Run("enddrag Touchpad");
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Mouse X"));
        Play.Go("Touchpad").SetActive(false);
        // Deactivating the touchpad unregisters its axis.
        Assert.False(CrossPlatformInputManager.AxisExists("Mouse X"));
    }
}
