/*
 * End-to-end xUnit tests that drive the menu and game scenes through Play with scripted command
 * lines such as clicks, waits, goto, look, key and button presses. After each step they assert on
 * game singletons, PlayerPrefs, Engine's sound and log records and the text dump returned by
 * Play.Screen. Each test opens with Play.Start, which wipes its prefs file unless keepPrefs is
 * set. Two runs therefore share saved state only when a later Start reuses the same prefs name
 * with keepPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Matches a Res-tagged object by x and z within 0.1 and ignores height. First throws when
    /// nothing matches, so a misplaced resource fails the test right here.
    /// </summary>
    static Res At(float x, float z)
    {
        return GameObject.FindGameObjectsWithTag("Res").Select(g => g.GetComponent<Res>())
            .First(r => Mathf.Abs(r.transform.position.x - x) < 0.1f && Mathf.Abs(r.transform.position.z - z) < 0.1f);
    }

    [Fact]
    public void J3_NewGameTutorialRunsToItsEnd()
    {
        Play.Start("menu", "j3");
        // Half a second after New Game, the game canvas is already off and the camera blur on. The
        // tutorial text is only checked after a further second.
        Play.Run("click NewGame", "wait 0.5");
        Assert.False(GameManager.Instance.canvasGame.enabled);
        Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        Play.Run("wait 1");
        Assert.Contains("TutorText0: Tutorial step 1 of 23", Play.Screen());
        // Ten clicks move the tutorial from step 1 to step 11, where the player info panel is
        // open. Later loop bounds continue that count, so step N is reached after N-1 clicks.
        for (int i = 1; i <= 10; i++) Play.Run("click TutorNext");
        Assert.True(GameManager.Instance.panelPlayerInfo.activeSelf);
        Play.Run("click TutorNext");
        Assert.True(GameManager.Instance.panelInventory.activeSelf);
        // i runs from 12 to 17, six clicks, which reaches step 18 with the craft panel open.
        for (int i = 12; i <= 17; i++) Play.Run("click TutorNext");
        Assert.True(GameManager.Instance.panelCraft.activeSelf);
        Play.Run("click TutorNext", "click TutorNext");
        Assert.True(ResourceManager.Instance.r2_panel.activeSelf);
        Play.Run("click TutorNext", "click TutorNext");
        Assert.True(GameManager.Instance.canvasPause.enabled);
        Play.Run("click TutorNext");
        Assert.False(GameManager.Instance.canvasPause.enabled);
        // This is the 23rd click in all and ends the tutorial. The text object is then gone, the
        // tutor canvas is off and newgame is back to 0.
        Play.Run("click TutorNext");
        Assert.Null(Play.Go("TutorText0"));
        Assert.False(GameManager.Instance.canvasTutor.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("newgame"));
        Assert.Equal(1, AdService.Shown);
    }

    [Fact]
    public void J4_J5_SaveThenContinueRestoresProfileInventoryAndBuildings()
    {
        // newgame 0 takes the continue path; the j5 prefs file written here is read again after
        // the restart below.
        Play.Start("game", "j5", newgame: 0);
        Play.Run("wait 1.5");
        InventoryController.Instance.AddItem(ResType.WALL_31, 2);
        InventoryController.Instance.AddItem(ResType.MEAT_18, 3);
        Play.Player.player.gold = 1234;
        // From z -20, tapping the wall slot and firing places one Wall(Clone). This uses one of
        // the two walls, so one wall remains after loading.
        Play.Run("goto 0 11 -20", "click InfoButton", "click InventoryTab", "press Slot0", "release Slot0", "wait 0.1", "button Fire1", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Res"), g => g.name == "Wall(Clone)");
        Play.Run("click PauseButton", "wait 1", "click Save");
        Assert.True(GameManager.Instance.savedScreen.activeSelf);
        Assert.Equal(1, AdService.Shown);
        // so_num and so_0type describe the single placed object. invCount is 2 while the inventory
        // holds one wall entry and one meat entry.
        Assert.Equal(1, PlayerPrefs.GetInt("so_num"));
        Assert.Equal("WALL_31", PlayerPrefs.GetString("so_0type"));
        Assert.Equal(2, PlayerPrefs.GetInt("invCount"));
        Assert.Contains("\"gold\":1234", PlayerPrefs.GetString("profile"));
        Play.Run("click Resume", "wait 0.5");
        string saved = Play.Screen();
        Assert.True(saved.Contains("Saved"), saved);

        // keepPrefs keeps the j5 file, so Load Game reads what Save wrote.
        Play.Start("menu", "j5", keepPrefs: true);
        Play.Run("click LoadGame", "wait 0.5");
        Assert.Equal(1234, Play.Player.player.gold);
        // The third argument of Assert.Equal rounds both values to that many decimal places.
        Assert.Equal(-20f, Play.Player.transform.position.z, 1);
        Assert.Equal(1, Play.Amount(ResType.WALL_31));
        Assert.Equal(3, Play.Amount(ResType.MEAT_18));
        Assert.Single(GameObject.FindGameObjectsWithTag("Res"), g => g.name == "Wall(Clone)");
        // Gold is shown with thousands separators, so 1234 becomes 1,234.
        Assert.Equal("1,234", Play.Player.txtGold.text);
    }

    [Fact]
    public void J4_ContinueWithNoSaveKeepsTheDefaults()
    {
        // A fresh j4 file with newgame 0 means the continue path finds no saved data.
        Play.Start("game", "j4", newgame: 0);
        Play.Run("wait 1");
        Assert.Equal(1f, Play.Player.player.hp);
        Assert.Equal(0, Play.Player.player.gold);
        Assert.Equal(11f, Play.Player.transform.position.y, 1);
        Assert.Empty(InventoryController.Instance.playerItems);
    }

    [Fact]
    public void J6_HarvestLowersDurabilityByForceAndGivesItemsGoldAndRespawn()
    {
        Play.Start("game", "j6", newgame: 0);
        // Key 2 selects the axe, second in the weapon order used by the J7 test. The tree is then
        // found at x 0, z 6.
        Play.Run("wait 1.5", "goto 0 11 4", "key 2", "wait 1.2");
        Assert.Contains("ResInfoText: Timber", Play.Screen());
        var tree = At(0, 6);
        Play.Run("button Fire1", "wait 1");
        // One hit takes the tree from 10 uses left to 7, and the respawn after 300 seconds
        // restores it to 10.
        Assert.Equal(7, tree.useCountToDestroy);
        Play.Run("button Fire1", "wait 1", "button Fire1", "wait 1", "button Fire1", "wait 1");
        // Drops and gold are checked as ranges, not exact counts.
        Assert.InRange(Play.Amount(ResType.TIMBER_30), 2, 4);
        Assert.InRange(Play.Amount(ResType.FIBER_08), 1, 2);
        Assert.InRange(Play.Player.player.gold, 10, 25);
        Assert.Equal(1, Play.Player.player.statTreesCut);
        Assert.Contains("CutTree", Engine.Sounds);
        // The message line repeats the exact Timber amount that entered the inventory.
        Assert.Contains("Msg1: + " + Play.Amount(ResType.TIMBER_30) + " Timber", Play.Screen());
        Assert.False(tree.GetComponent<MeshRenderer>().enabled);
        Play.Run("wait 300");
        Assert.True(tree.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(10, tree.useCountToDestroy);
    }

    [Fact]
    public void J6_SunflowerGivesSeedsUsableResourceAndBoatGetUse()
    {
        Play.Start("game", "j6use", newgame: 0);
        Play.Run("wait 1.5", "goto -14 11 -4.5", "look -14 11 -2", "key 2", "button Fire1", "wait 1");
        Assert.InRange(Play.Amount(ResType.SUNFLOWER_SEED_27), 1, 2);
        Assert.InRange(Play.Player.player.gold, 10, 25);
        // Forcing canUsing makes Fire1 send Use to the mint bush. It has no receiver, so the
        // engine logs that error line.
        Play.Go("MintBush").GetComponent<Res>().canUsing = true;
        Play.Run("goto 14 11 3.5", "look 14 10.5 6", "button Fire1", "wait 1");
        Assert.Contains("error: SendMessage Use has no receiver!", Engine.Log);
        Play.Run("goto 102.5 0.5 0", "look 105 -0.25 0", "button Fire1", "wait 0.1");
        Assert.True(Object.FindObjectOfType(typeof(Boat)) is Boat b && b.isUsing);
    }

    [Fact]
    public void J7_KeysSelectWeaponsAndFiringCountsDown()
    {
        Play.Start("game", "j7", newgame: 0);
        Play.Run("wait 1.5");
        // Keys 1 to 7 map in order to these names. Each name also names the animator layer and the
        // action button sprite checked below.
        string[] names = { "ARM", "AXE", "BOW", "KNIFE", "PICK", "SWORD", "FISHPOLE" };
        for (int k = 1; k <= 7; k++)
        {
            Play.Run("key " + k);
            var w = Play.Player.GetCurrentWeaponObject();
            Assert.Equal(names[k - 1], w.weaponType.ToString());
            Assert.True(w.model.activeSelf);
            Assert.Equal(1f, Play.Player.anim.layerWeights[Play.Player.anim.GetLayerIndex(names[k - 1])]);
            Assert.Equal(names[k - 1], GameManager.Instance.btnAction.sprite.name);
            // The weapon image is shown for every weapon except ARM (key 1).
            Assert.Equal(k > 1, InventoryController.Instance.weaponImg.enabled);
            Assert.Equal(w.damageDistance, Play.Player.actionDistance);
        }
        Play.Run("key 6", "goto 0 11 -20", "button Fire1");
        var sword = Play.Player.GetCurrentWeaponObject();
        Assert.Equal(999, sword.num);
        Assert.False(sword.canFire);
        // Right after a sword swing the weapon is on cooldown: canFire is false, the fill image is
        // above 0 and energy has dropped. One second later it can fire again.
        Assert.True(Play.Player.weaponFillImg.fillAmount > 0f);
        Assert.True(Play.Player.player.energy < 1f);
        Play.Run("wait 1");
        Assert.True(sword.canFire);
        // The bow spawns an Arrow that travels more than one unit within 0.2 seconds.
        Play.Run("key 3", "button Fire1", "wait 0.1");
        var arrow = (Arrow)Object.FindObjectOfType(typeof(Arrow));
        Assert.NotNull(arrow);
        Vector3 start = arrow.transform.position;
        Play.Run("wait 0.2");
        Assert.True((arrow.transform.position - start).magnitude > 1f);
    }

    [Fact]
    public void J8_FishingNeedsWater()
    {
        Play.Start("game", "j8", newgame: 0);
        // Key 7 is the fishing pole, and the starting spot has no water.
        Play.Run("wait 1.5", "key 7", "button Fire1", "wait 0.1");
        Assert.Contains("Msg0: no water...", Play.Screen());
        Play.Run("goto 20 11 20", "wait 0.2");
        for (int i = 0; i < 6; i++) Play.Run("button Fire1", "wait 2");
        int fish = Play.Amount(ResType.FISH_09);
        // This call is made only to refill Play.Out with a fresh dump. The next assertion passes
        // if some line mentions bad luck, or if all six casts caught fish.
        Play.Screen();
        Assert.True(fish > 0);
        Assert.Contains(Play.Out, l => l.Contains("bad luck") || fish == 6);
    }
}
