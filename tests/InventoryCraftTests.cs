/*
 * Tests for inventory taps and holds, crafting, building, the player info and map panels, gold
 * formatting and the message feed in the game scene. Each test enters the scene on the continue
 * path through Game and puts items in with InventoryController.AddItem. It then drives slots and
 * buttons by name through Play.Run and reads the results back from the player, the singletons and
 * Play.Screen. Tap means press then release at once, while hold waits 1.1 seconds before release
 * or the next click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryCraftTests
{
    static InventoryController Inv { get { return InventoryController.Instance; } }

    /// <summary>
    /// Every test here starts at the same spot, 0 11 -20, after 1.5 seconds of setup. The build
    /// test aims its looks from that spot.
    /// </summary>
    static void Game(string prefs)
    {
        Play.Start("game", prefs, newgame: 0);
        Play.Run("wait 1.5", "goto 0 11 -20", "wait 0.1");
    }

    [Fact]
    public void J11_TapUsesFoodCappedAndEquipsWeapons()
    {
        Game("j11");
        Inv.AddItem(ResType.MEAT_18, 2);
        Inv.AddItem(ResType.AXE_00, 1);
        Play.Player.player.hp = 0.8f;
        Play.Player.player.food = 0.5f;
        Play.Run("click InfoButton", "click InventoryTab");
        string screen = Play.Screen();
        // The dump shows an image as its sprite name and fill, followed by the slot's child texts
        // indented two spaces.
        Assert.Contains("Image [Meat fill 1.00]\n  Text: Meat\n  Num: 2", screen);
        // Meat restores 0.3: food goes from 0.5 to 0.8, and hp goes from 0.8 to 1.1, capped at 1.
        Play.Run("press Slot0", "release Slot0");
        Assert.Equal(1f, Play.Player.player.hp);
        Assert.Equal(0.8f, Play.Player.player.food, 3);
        Assert.Equal(1, Play.Amount(ResType.MEAT_18));
        Assert.Contains("Eat", Engine.Sounds);
        // Eating the last meat removes its entry, so the axe moves up to slot 0.
        Play.Run("press Slot0", "release Slot0");
        Assert.Equal(0, Play.Amount(ResType.MEAT_18));
        Assert.Equal(ResType.AXE_00, Inv.playerItems[0].resType);
        // Tapping a weapon equips it instead of using it up.
        Play.Run("press Slot0", "release Slot0");
        Assert.Equal(PlayerController.Weapon.AXE, Play.Player.currentWeapon);
        Inv.AddItem(ResType.MEAT_18, 1);
        // The new meat lands in slot 1. The first tap eats it, and the second tap hits a slot that
        // is now empty and must change nothing.
        Play.Run("click InventoryTab", "press Slot1", "release Slot1", "press Slot1", "release Slot1");
        Assert.Equal(ResType.AXE_00, Inv.playerItems.Single().resType);
    }

    [Fact]
    public void J11_HoldOpensItemInfoWithUseRemoveClose()
    {
        Game("j11info");
        Inv.AddItem(ResType.FISH_09, 3);
        Inv.AddItem(ResType.MEAT_18, 1);
        Inv.AddItem(ResType.SWORD_28, 2);
        // A 1.1 second hold opens the item info panel without using the fish, so the amount stays
        // 3.
        Play.Run("click InfoButton", "click InventoryTab", "press Slot0", "wait 1.1", "release Slot0");
        Assert.Equal(3, Play.Amount(ResType.FISH_09));
        string screen = Play.Screen();
        Assert.Contains("ItemTitle: Fish\n  ItemAmount: 3\n  ItemDescription: Restores 20% health and food.", screen);
        Play.Run("click Use");
        Assert.Equal(2, Play.Amount(ResType.FISH_09));
        Assert.Contains("ItemAmount: 2", Play.Screen());
        Play.Run("click Close");
        Assert.True(GameManager.Instance.panelInventory.activeSelf);
        Assert.False(GameManager.Instance.panelInventoryItemInfo.activeSelf);
        Play.Player.player.hp = Play.Player.player.food = 0.5f;
        // Slot 1 is the meat because the fish still holds slot 0. Using it raises hp and food by
        // 0.3 each, from 0.5 to 0.8. Using the last unit also closes the info panel.
        Play.Run("press Slot1", "wait 1.1", "release Slot1", "click Use");
        Assert.Equal(0.8f, Play.Player.player.hp, 3);
        Assert.Equal(0.8f, Play.Player.player.food, 3);
        Assert.Equal(0, Play.Amount(ResType.MEAT_18));
        Assert.False(GameManager.Instance.panelInventoryItemInfo.activeSelf);
        // With the meat gone, the sword has moved up to slot 1.
        Play.Run("press Slot1", "release Slot1");
        Assert.Equal(PlayerController.Weapon.SWORD, Play.Player.currentWeapon);
        // Remove drops both swords at once and falls back to the bare ARM.
        Play.Run("press Slot1", "wait 1.1", "click Remove");
        Assert.Equal(PlayerController.Weapon.ARM, Play.Player.currentWeapon);
        Assert.Equal(0, Play.Amount(ResType.SWORD_28));
        Assert.True(GameManager.Instance.panelInventory.activeSelf);
    }

    [Fact]
    public void J12_CraftTakesIngredientsAndAddsResult()
    {
        Game("j12");
        Inv.AddItem(ResType.TIMBER_30, 4);
        Inv.AddItem(ResType.STONE_26, 2);
        Play.Run("click CraftButton");
        Assert.Contains("Text: Axe", Play.Screen());
        // Slot 0 (Axe) is drawn at alpha 1 and slot 1 at alpha 0.5. Only the Axe recipe is covered
        // by the items added, and crafting slot 1 must not open the progress panel.
        Assert.Equal(1f, ResourceManager.Instance.slots[0].transform.Find("Image").GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Equal(0.5f, ResourceManager.Instance.slots[1].transform.Find("Image").GetComponent<UnityEngine.UI.Image>().color.a);
        Play.Run("click CraftSlot1");
        Assert.True(ResourceManager.Instance.r3_panel.activeSelf);
        Play.Run("click Craft");
        Assert.False(GameManager.Instance.panelProgress.activeSelf);
        Play.Run("click Cancel", "click CraftSlot0");
        string panel = Play.Screen();
        // The Axe costs 3 Timber and 2 Stone. Starting from 4 and 2, crafting leaves 4-3 = 1
        // Timber and 2-2 = 0 Stone.
        Assert.Contains("Info: Cuts trees.\n  resImg [Timber fill 1.00]\n  Text: Timber\n  Amount: 3\n  resImg [Stone fill 1.00]\n  Text: Stone\n  Amount: 2", panel);
        Play.Run("click Craft");
        Assert.True(GameManager.Instance.panelProgress.activeSelf);
        Play.Run("wait 0.5");
        Assert.Equal(1, Play.Amount(ResType.AXE_00));
        Assert.Equal(1, Play.Amount(ResType.TIMBER_30));
        Assert.Equal(0, Play.Amount(ResType.STONE_26));
        Assert.Equal(1, Play.Player.player.statCraftedItems);
        Assert.Equal(1, AdService.Shown);
        Assert.True(GameManager.Instance.panelSlots.activeSelf);
        Play.Run("click HouseTab");
        Assert.Contains("Text: Wall", Play.Screen());
    }

    [Fact]
    public void J13_BuildPreviewSnapsAndPlacesOnlyOnGroundForFurniture()
    {
        Game("j13");
        Inv.AddItem(ResType.BED_01, 1);
        // Tapping the bed enters build mode and shows BedPreview(Clone) while the view points
        // upward.
        Play.Run("key 2", "look 0 20 -28", "click InfoButton", "click InventoryTab", "press Slot0", "release Slot0", "wait 0.1");
        var preview = Play.Go("BedPreview(Clone)");
        Assert.NotNull(preview);
        // Fire1 while aiming upward places nothing, because furniture goes only on the ground.
        Play.Run("button Fire1", "wait 0.1");
        Assert.Null(Play.Go("Bed(Clone)"));
        // Aimed at the ground, the preview snaps to a yaw that is a multiple of 45 degrees and to
        // height 10.
        Play.Run("look 1 10 -24", "wait 0.1");
        Assert.Equal(0f, preview.transform.eulerAngles.y % 45f, 2);
        Assert.Equal(10f, preview.transform.position.y, 2);
        Play.Run("button Fire1", "wait 0.1");
        var bed = Play.Go("Bed(Clone)");
        Assert.NotNull(bed);
        // The bed takes the preview's exact position. The preview is removed, the bed is used up
        // and the axe from key 2 is back.
        Assert.Equal(preview.transform.position, bed.transform.position);
        Assert.Null(Play.Go("BedPreview(Clone)"));
        Assert.Equal(0, Play.Amount(ResType.BED_01));
        Assert.Equal(PlayerController.Weapon.AXE, Play.Player.currentWeapon);
    }

    [Fact]
    public void J14_PlayerInfoStatisticsAndMap()
    {
        Game("j14");
        // One second of forward input must give a walked distance of at least 1 m.
        Play.Run("axis Vertical 1", "wait 1", "axis Vertical 0");
        Play.Player.player.gold = 42;
        Play.Run("click InfoButton");
        Assert.False(GameManager.Instance.canvasControllers.enabled);
        string stats = Play.Screen();
        Assert.Contains("StatHP: 100%", stats);
        Assert.Contains("StatGold: 42", stats);
        Assert.Contains("StatSurvived: 0 hours", stats);
        Assert.Matches(@"StatWalked: [1-9]\d* m", stats);
        Play.Run("click MapTab");
        Assert.True(GameManager.Instance.panelMap.activeSelf);
        Assert.False(GameManager.Instance.panelStatistics.activeSelf);
        var first = GameManager.Instance.mapImage.sprite;
        Assert.NotNull(first);
        // The map camera renders without fog while scene fog stays on, and it sits 50 units above
        // the player.
        Assert.False(GameManager.Instance.mapCamera.fogAtLastRender);
        Assert.True(RenderSettings.fog);
        Assert.Equal(Play.Player.transform.position.y + 50f, GameManager.Instance.mapCamera.transform.position.y, 2);
        Play.Run("click StatisticsTab", "click MapTab");
        // After switching tabs, the earlier sprite compares equal to null, as a destroyed Unity
        // object does, and so does its texture. The map image now holds a new sprite.
        Assert.True(first == null && first.texture == null);
        Assert.True(GameManager.Instance.mapImage.sprite != null);
        Play.Run("click CloseInfo");
        Assert.True(GameManager.Instance.canvasControllers.enabled);
    }

    [Fact]
    public void J15_GoldCommasShakeLevelUpAndMessageFeed()
    {
        Game("j15");
        // No comma below 1000; above that, a comma is inserted every three digits.
        int[] golds = { 999, 1000, 1234567 };
        string[] texts = { "999", "1,000", "1,234,567" };
        for (int i = 0; i < golds.Length; i++)
        {
            Play.Player.player.gold = golds[i];
            Play.Player.UpdateTxtGold();
            Assert.Equal(texts[i], Play.Player.txtGold.text);
        }
        Play.Run("wait 0.06");
        // A gold change makes the gold panel pulse, so its scale is not 1 shortly after.
        Assert.NotEqual(1f, Play.Player.txtGold.transform.parent.localScale.x);
        Play.Run("wait 0.8");
        // The level-up canvas opens, then closes within three more seconds. By then three ads have
        // been shown.
        Assert.True(GameManager.Instance.canvasLvlUp.enabled);
        Assert.Equal("2469", GameManager.Instance.lvlupTxt.text);
        Play.Run("wait 3");
        Assert.False(GameManager.Instance.canvasLvlUp.enabled);
        Assert.Equal(3, AdService.Shown);
        foreach (var m in new[] { "a", "b", "c", "d", "e", "f" }) MsgManager.Instance.AddMsg(m);
        Play.Run("wait 0.1");
        // Of six messages, only five lines show, Msg0 to Msg4 with the oldest first. Once the
        // oldest fades out, the list shifts up.
        Assert.Contains("Msg0: a\n  Msg1: b\n  Msg2: c\n  Msg3: d\n  Msg4: e", Play.Screen());
        Play.Run("wait 2.3");
        Assert.True(MsgManager.Instance.msgText[0].color.a < 1f);
        Play.Run("wait 3.5");
        Assert.Contains("Msg0: b\n  Msg1: c", Play.Screen());
        Play.Player.player.hp = 0.5f;
        Play.Run("wait 0.5");
        // The health bar follows hp within half a second.
        Assert.Equal(0.5f, Play.Player.barHP.fillAmount);
    }
}
