using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using static Build;

/// <summary>
/// The "game" scene: the island, the player, the managers, the canvases and what an inspector
/// would hold (catalogue, recipes, weapons, animals, tutorial steps), in their plainest form.
/// </summary>
public static class GameScene
{
    public const int ResLayer = 8, HeroLayer = 9, AnimalLayer = 10;
    public const int TutorialSteps = 23;

    public static void Register() { Engine.RegisterScene("game", Game); }

    static void Game()
    {
        LayerMask.SetLayerName(ResLayer, "RES");
        LayerMask.SetLayerName(HeroLayer, "HERO");
        LayerMask.SetLayerName(AnimalLayer, "Animal");

        var gm = Obj("GameManager").AddComponent<GameManager>();
        var rm = Obj("ResourceManager").AddComponent<ResourceManager>();
        var inv = Obj("InventoryController").AddComponent<InventoryController>();
        inv.playerItems = new List<Item>();
        var msg = Obj("MsgManager").AddComponent<MsgManager>();
        Obj("GMHZ_Show").AddComponent<AdService>();

        var sounds = Obj("Sounds").transform;
        gm.sndFX = Snd("FX", sounds); gm.sndEvent = Snd("Event", sounds); gm.sndCraft = Snd("Craft", sounds);
        gm.sndHeartbeat = Snd("Heartbeat", sounds); gm.sndGetCoins = Snd("GetCoins", sounds); gm.sndEat = Snd("Eat", sounds);
        gm.sndHit = Snd("Hit", sounds); gm.sndDie = Snd("Die", sounds); gm.sndSleep = Snd("Sleep", sounds);
        gm.sndJump = Snd("Jump", sounds); gm.sndCutTree = Snd("CutTree", sounds); gm.sndMine = Snd("Mine", sounds);
        gm.sndPunch = Snd("Punch", sounds); gm.sndLvlUp = Snd("LvlUp", sounds);
        gm.btnCraft = Spr("btnCraft"); gm.btnArm = Spr("btnArm"); gm.btnWeapon = Spr("btnWeapon");

        var weather = Obj("Weather").AddComponent<WeatherController>();
        weather.sun = Obj("Sun").AddComponent<Light>();
        weather.daySpeed = 0.1f;
        weather.sndDay = new[] { Snd("DayBirds", weather.transform) };
        weather.sndNight = new[] { Snd("NightCrickets", weather.transform) };
        var wind = Obj("Wind");
        wind.AddComponent<AudioSource>().enabled = false;
        wind.AddComponent<Wind>().timeDelay = 20f;
        var pauseTest = Obj("PauseTest");
        pauseTest.AddComponent<PauseTest>().anim = pauseTest.AddComponent<Animator>();
        pauseTest.GetComponent<PauseTest>().speed = 0.5f;

        var pc = Player(gm, weather);
        gm.playerController = pc;
        gm.mainCamera = pc.playerCamera;
        gm.island = Island();
        gm.botController = Bots(pc);

        var map = Obj("MapCamera", null, 0, 60, 0);
        map.transform.rotation = Quaternion.Euler(90, 0, 0);
        gm.mapCamera = map.AddComponent<Camera>();
        gm.mapCamera.targetTexture = new RenderTexture(256, 256, 16);
        map.AddComponent<CameraMapController>().target = pc.transform;
        gm.default_start_position = Obj("StartPosition", null, 0, 14, 0).transform;

        Catalogue(rm);
        Canvases(gm, rm, inv, msg, pc);
    }

    static PlayerController Player(GameManager gm, WeatherController weather)
    {
        var player = Obj("Player", null, 0, 14, 0);
        player.tag = "Player";
        player.layer = HeroLayer;
        player.AddComponent<Rigidbody>();
        Box<BoxCollider>(player, 0.8f, 2f, 0.8f);
        var fpc = player.AddComponent<RigidbodyFirstPersonController>();
        var pc = player.AddComponent<PlayerController>();
        var cam = Obj("PlayerCamera", player.transform, 0, 0.6f, 0);
        cam.tag = "MainCamera";
        pc.playerCamera = fpc.cam = cam.AddComponent<Camera>();
        cam.AddComponent<BlurOptimized>().enabled = false;
        Obj("LandingProbe", player.transform, 0, -0.6f, 0).AddComponent<CameraShaker>();

        var model = Obj("Model", cam.transform, 0.3f, -0.4f, 0.5f);
        pc.anim = model.AddComponent<Animator>();
        pc.anim.events["Hit"] = "AnimationInterect";
        model.AddComponent<AnimationEventSender>().pControl = pc;
        pc.rfpController = fpc;
        pc.weatherController = weather;
        pc.recoverySpeed = 0.01f;
        pc.hungerSpeed = -0.005f;
        pc.animalLayer = 1 << AnimalLayer;
        pc.GoldShakeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));

        var arrow = Engine.Prefab(Obj("Arrow"));
        var a = arrow.AddComponent<Arrow>();
        a.speed = 20f; a.gravity = 1f;
        arrow.AddComponent<TrailRenderer>();

        var list = new List<PlayerController.WeaponObject>();
        foreach (PlayerController.Weapon w in System.Enum.GetValues(typeof(PlayerController.Weapon)))
        {
            string n = w.ToString();
            pc.anim.layers.Add(n);
            var wo = new PlayerController.WeaponObject
            {
                weaponType = w, sprite = Spr(n), animFire = n,
                model = Obj(n + "Model", model.transform),
                snd = Snd(n + "Sound", model.transform),
                damageDistance = w == PlayerController.Weapon.FISHPOLE ? 4f : w == PlayerController.Weapon.ARM || w == PlayerController.Weapon.KNIFE ? 2.5f : 3f,
                weaponForce = w == PlayerController.Weapon.AXE || w == PlayerController.Weapon.PICK ? 3 : w == PlayerController.Weapon.SWORD ? 4
                    : w == PlayerController.Weapon.KNIFE ? 2 : w == PlayerController.Weapon.FISHPOLE ? 0 : 1,
                delay = w == PlayerController.Weapon.BOW ? 1f : w == PlayerController.Weapon.FISHPOLE ? 1.5f : 0.5f,
                bullet = w == PlayerController.Weapon.BOW ? arrow : null,
            };
            wo.model.SetActive(false);
            list.Add(wo);
        }
        pc.weapons = list.ToArray();
        return pc;
    }

    static GameObject Res(string name, Transform parent, ResType type, int uses, int min, int max, float x, float y, float z,
        float sx, float sy, float sz)
    {
        var go = Obj(name, parent, x, y, z);
        go.tag = "Res";
        go.layer = ResLayer;
        go.AddComponent<MeshRenderer>();
        Box<BoxCollider>(go, sx, sy, sz);
        var r = go.AddComponent<Res>();
        r.resType = type; r.useCountMax = uses; r.amountMin = min; r.amountMax = max; r.endless = false;
        return go;
    }

    static GameObject Island()
    {
        var island = Engine.Prefab(Obj("Island"));
        var t = island.transform;
        var ground = Obj("Ground", t, 0, 5, 0);
        ground.tag = "Ground";
        Box<BoxCollider>(ground, 200, 10, 200);
        float[,] trees = { { 0, 6 }, { 5, 8 }, { -6, 7 }, { 12, -4 }, { -10, -8 }, { 30, 25 } };
        for (int i = 0; i < trees.GetLength(0); i++) Res("Tree", t, ResType.TIMBER_30, 10, 2, 4, trees[i, 0], 12, trees[i, 1], 1, 4, 1);
        float[,] stones = { { 4, -6 }, { -5, -5 }, { 8, 12 }, { -20, 4 } };
        for (int i = 0; i < stones.GetLength(0); i++) Res("Stone", t, ResType.STONE_26, 8, 1, 3, stones[i, 0], 10.5f, stones[i, 1], 1.5f, 1, 1.5f);
        Res("Flint", t, ResType.FLINT_11, 4, 1, 2, -8, 10.5f, 12, 1, 1, 1);
        Res("MintBush", t, ResType.MINT_34, 2, 1, 3, 14, 10.5f, 6, 1, 1, 1);
        Res("Sunflower", t, ResType.SUNFLOWER_SEED_27, 2, 1, 2, -14, 11, -2, 1, 2, 1);

        var pond = Obj("Pond", t, 20, 10.5f, 20);
        pond.tag = "Water";
        pond.layer = 4;
        Box<BoxCollider>(pond, 10, 2, 10, true);
        var sea = Obj("Sea", t, 130, -1, 0);
        sea.tag = "Water";
        sea.layer = 4;
        Box<BoxCollider>(sea, 60, 2.5f, 200, true);
        var seabed = Obj("Seabed", t, 130, -4, 0);
        seabed.tag = "Ground";
        Box<BoxCollider>(seabed, 60, 2, 200);

        var blockers = Obj("Blockers", t);
        Box<BoxCollider>(Obj("ShoreBlocker", blockers.transform, 100.5f, 5, 0), 1, 10, 200);
        var boat = Obj("Boat", t, 105, -0.25f, 0);
        boat.tag = "Boat";
        Box<BoxCollider>(boat, 3, 2, 5, true);
        var b = boat.AddComponent<Boat>();
        b.sound = boat.AddComponent<AudioSource>();
        b.sound.name = "BoatSound";
        b.sitOnBoatSound = Clip("SitOnBoat");
        b.blockers = blockers;

        var fire = Obj("Campfire", t, -15, 10.5f, 10);
        Box<BoxCollider>(fire, 6, 2, 6, true);
        fire.AddComponent<Campfire>();
        var bed = Obj("Bed", t, 10, 10.5f, -10);
        Box<BoxCollider>(bed, 2, 1, 3, true);
        bed.AddComponent<Bed>();
        return island;
    }

    static BotController Bots(PlayerController pc)
    {
        var bc = Obj("Bots").AddComponent<BotController>();
        bc.playerTransform = pc.transform;
        bc.groundLayer = 1;
        bc.MIN_RADIUS = 15f;
        bc.MAX_RADIUS = 40f;
        bc.DELETE_RADIUS_SQR = 3600f;
        bc.MAX_BOT = 10;
        bc.bots = new List<GameObject>();

        var bar = Engine.Prefab(UI("HealthBar", null));
        var ui = bar.AddComponent<BotHealthUI>();
        ui.barProgress = Img("Progress", bar.transform);

        var prefabs = new List<BotController.BotPrefab>();
        foreach (BotType type in System.Enum.GetValues(typeof(BotType)))
        {
            bool aggressive = type == BotType.BOAR || type == BotType.LION || type == BotType.LIONESS || type == BotType.BEAR;
            var go = Engine.Prefab(Obj(type.ToString()));
            go.tag = "Animal";
            go.layer = AnimalLayer;
            go.AddComponent<Rigidbody>();
            Box<BoxCollider>(go, 1, 1, 1.5f).center = new Vector3(0, 0.5f, 0);
            go.AddComponent<AudioSource>();
            var bot = go.AddComponent<Bot>();
            bot.anim = go.AddComponent<Animator>();
            bot.healthBarPrefab = bar;
            bot.healthPoint = Obj("HealthPoint", go.transform, 0, 1.5f, 0).transform;
            bot.rayPoint = Obj("RayPoint", go.transform, 0, 0.5f, -0.8f).transform;
            bot.rayPoint.localRotation = Quaternion.Euler(0, 180, 0);
            var align = Obj("Bar", go.transform, 0, 1.8f, 0);
            align.AddComponent<AlignToplayer>().bar = align.AddComponent<Image>();
            bot.health = type == BotType.RABBIT ? 2 : type == BotType.GOAT ? 4 : type == BotType.BOAR ? 6 : 10;
            bot.isAgressive = aggressive;
            bot.speed = 2f;
            bot.rotationSpeed = 2f;
            bot.reverseDir = -1f;
            bot.damageMax = aggressive ? 0.2f : 0f;
            bot.damageRadius = 2.5f;
            bot.playerLayer = 1 << HeroLayer;
            bot.sndIdle = Clip(type + "Idle"); bot.sndHit = Clip(type + "Hit"); bot.sndDie = Clip(type + "Die"); bot.sndAttack = Clip(type + "Attack");
            bot.items = type == BotType.RABBIT ? new[] { new Item(ResType.MEAT_18, 1) } : new[] { new Item(ResType.MEAT_18, 2), new Item(ResType.LEATHER_17, 1) };
            prefabs.Add(new BotController.BotPrefab { botType = type, botGameObject = go });
        }
        bc.botPrefabs = prefabs.ToArray();
        return bc;
    }

    static void Catalogue(ResourceManager rm)
    {
        rm.emptyCell = Spr("emptyCell");
        var items = new List<ResourceItem>();
        System.Action<ResType, ItemType, int, string, string> add = (type, kind, param, name, info) =>
            items.Add(new ResourceItem { resType = type, idKey = type.ToString().ToLower(), itemType = kind, param = param, name = name, description = info, icon = Spr(name) });
        add(ResType.TIMBER_30, ItemType.RESOURCE, 0, "Timber", "Wood from a tree.");
        add(ResType.STONE_26, ItemType.RESOURCE, 0, "Stone", "A hard stone.");
        add(ResType.FIBER_08, ItemType.RESOURCE, 0, "Fiber", "Plant fibre for ropes.");
        add(ResType.FLINT_11, ItemType.RESOURCE, 0, "Flint", "Sharp flint.");
        add(ResType.COAL_06, ItemType.RESOURCE, 0, "Coal", "Burns long.");
        add(ResType.LEATHER_17, ItemType.RESOURCE, 0, "Leather", "Animal hide.");
        add(ResType.MINT_34, ItemType.RESOURCE, 0, "Mint", "A healing herb.");
        add(ResType.SUNFLOWER_SEED_27, ItemType.FOOD, 5, "Sunflower seeds", "A small snack.");
        add(ResType.FISH_09, ItemType.FOOD, 20, "Fish", "Restores 20% health and food.");
        add(ResType.MEAT_18, ItemType.FOOD, 30, "Meat", "Restores 30% health and food.");
        add(ResType.HEALTH_POTION_15, ItemType.FOOD, 50, "Health potion", "Restores 50% health and food.");
        add(ResType.AXE_00, ItemType.WEAPON, 0, "Axe", "Cuts trees.");
        add(ResType.PICK_21, ItemType.WEAPON, 0, "Pick", "Mines stone.");
        add(ResType.KNIFE_16, ItemType.WEAPON, 0, "Knife", "A short blade.");
        add(ResType.SWORD_28, ItemType.WEAPON, 0, "Sword", "For hunting.");
        add(ResType.BOW_02, ItemType.WEAPON, 0, "Bow", "Shoots arrows.");
        add(ResType.FISH_POD_10, ItemType.WEAPON, 0, "Fishing rod", "Catches fish in water.");
        add(ResType.WALL_31, ItemType.BUILDING, 0, "Wall", "A wooden wall.");
        add(ResType.BED_01, ItemType.BUILDING, 0, "Bed", "Sleep through the night.");
        add(ResType.CAMPFIRE_04, ItemType.BUILDING, 0, "Campfire", "Keeps animals calm.");
        rm.resources = items.ToArray();

        Building(rm, ResType.WALL_31, 4, 3, 0.3f, null);
        Building(rm, ResType.BED_01, 2, 1, 3, typeof(Bed));
        Building(rm, ResType.CAMPFIRE_04, 2, 1, 2, typeof(Campfire));

        rm.recipiesTools = new[]
        {
            Recipe(ResType.AXE_00, 1, ResType.TIMBER_30, 3, ResType.STONE_26, 2),
            Recipe(ResType.PICK_21, 1, ResType.TIMBER_30, 3, ResType.STONE_26, 3, ResType.FIBER_08, 2),
            Recipe(ResType.FISH_POD_10, 1, ResType.TIMBER_30, 2, ResType.FIBER_08, 3),
        };
        rm.recipiesWeapons = new[]
        {
            Recipe(ResType.KNIFE_16, 1, ResType.STONE_26, 2, ResType.TIMBER_30, 1),
            Recipe(ResType.BOW_02, 1, ResType.TIMBER_30, 3, ResType.FIBER_08, 4),
            Recipe(ResType.SWORD_28, 1, ResType.STONE_26, 4, ResType.TIMBER_30, 2, ResType.LEATHER_17, 1),
        };
        rm.recipiesPotions = new[] { Recipe(ResType.HEALTH_POTION_15, 1, ResType.MINT_34, 2, ResType.FISH_09, 1) };
        rm.recipiesHouse = new[]
        {
            Recipe(ResType.WALL_31, 1, ResType.TIMBER_30, 5, ResType.STONE_26, 2),
            Recipe(ResType.CAMPFIRE_04, 1, ResType.TIMBER_30, 3, ResType.STONE_26, 3),
            Recipe(ResType.BED_01, 1, ResType.TIMBER_30, 6, ResType.FIBER_08, 4, ResType.LEATHER_17, 2),
        };
    }

    static void Building(ResourceManager rm, ResType type, float sx, float sy, float sz, System.Type extra)
    {
        var item = System.Array.Find(rm.resources, r => r.resType == type);
        var placed = Engine.Prefab(Res(item.name, null, type, 20, 1, 1, 0, 0, 0, sx, sy, sz));
        if (extra != null) { placed.AddComponent(extra); placed.GetComponent<BoxCollider>().isTrigger = true; }
        item.prefab = placed;
        item.prefabBuildMode = Engine.Prefab(Obj(item.name + "Preview"));
        item.prefabBuildMode.AddComponent<MeshRenderer>();
    }

    static Recipe Recipe(ResType result, int amount, params object[] ingredients)
    {
        var items = new RecItem[ingredients.Length / 2];
        for (int i = 0; i < items.Length; i++) items[i] = new RecItem { itemType = (ResType)ingredients[2 * i], itemNum = (int)ingredients[2 * i + 1] };
        return new Recipe { items = items, result = new Item(result, amount) };
    }

    static void Canvases(GameManager gm, ResourceManager rm, InventoryController inv, MsgManager msg, PlayerController pc)
    {
        gm.canvasGame = Canvas("CanvasGame");
        gm.canvasControllers = Canvas("CanvasControllers");
        gm.canvasPause = Canvas("CanvasPause", false);
        gm.canvasDie = Canvas("CanvasDie", false);
        gm.canvasLvlUp = Canvas("CanvasLvlUp", false);
        gm.canvasTutor = Canvas("CanvasTutor", false);
        Canvas("Bot Canvas");
        var game = gm.canvasGame.transform;

        // HUD
        pc.txtGold = Txt("Gold", UI("GoldPanel", game).transform, "0");
        pc.txtXP = Txt("XP", game, "0");
        pc.barHP = Img("HP", UI("HPPanel", game).transform, Spr("bar"));
        pc.barEnergy = Img("Energy", game, Spr("bar"));
        pc.barFood = Img("Food", game, Spr("bar"));
        inv.weaponImg = Img("WeaponImage", game);
        pc.hitScreen = Img("HitScreen", game).gameObject;
        pc.hitScreen.SetActive(false);
        msg.msgText = new Text[5];
        for (int i = 0; i < msg.msgText.Length; i++) msg.msgText[i] = Txt("Msg" + i, game);
        gm.panelInfoRes = UI("ResInfo", game, false);
        gm.resInfoText = Txt("ResInfoText", gm.panelInfoRes.transform);
        gm.resInfoProgress = Img("ResInfoProgress", gm.panelInfoRes.transform);
        Btn("InfoButton", game, gm.OpenPlayerInfo);
        Btn("CraftButton", game, gm.OpenCraftMenu);
        Help(game);

        // Player info: statistics, inventory, map
        gm.panelPlayerInfo = UI("PlayerInfo", game, false);
        var info = gm.panelPlayerInfo.transform;
        gm.btnStatistics = Btn("StatisticsTab", info).gameObject;
        gm.btnInventory = Btn("InventoryTab", info).gameObject;
        gm.btnMap = Btn("MapTab", info).gameObject;
        Btn("CloseInfo", info, gm.OpenPlayerInfo);
        gm.panelStatistics = UI("Statistics", info);
        var st = gm.panelStatistics.transform;
        pc.txtStat_hp = Txt("StatHP", st); pc.txtStat_energy = Txt("StatEnergy", st); pc.txtStat_food = Txt("StatFood", st);
        pc.txtStat_xp = Txt("StatXP", st); pc.txtStat_gold = Txt("StatGold", st); pc.txtStat_survived = Txt("StatSurvived", st);
        pc.txtStat_animalskilled = Txt("StatKilled", st); pc.txtStat_crafteditems = Txt("StatCrafted", st);
        pc.txtStat_walked = Txt("StatWalked", st); pc.txtStat_treescut = Txt("StatTreesCut", st); pc.txtStat_oreminedd = Txt("StatOreMined", st);
        gm.panelInventory = UI("Inventory", info, false);
        inv.itemsGUI = new Image[12];
        for (int i = 0; i < inv.itemsGUI.Length; i++)
        {
            var slot = Img("Slot" + i, gm.panelInventory.transform);
            Img("Image", slot.transform);
            Txt("Text", slot.transform);
            Txt("Num", slot.transform);
            Img("NumImg", slot.transform);
            slot.gameObject.AddComponent<InventoryCell>();
            slot.gameObject.AddComponent<Button>();
            inv.itemsGUI[i] = slot;
        }
        gm.panelInventoryItemInfo = UI("ItemInfo", info, false);
        var ip = gm.panelInventoryItemInfo.AddComponent<ItemInfoPanel>();
        gm.itemPanel = ip;
        ip.inventoryPanel = gm.panelInventory;
        ip.itemIcon = Img("ItemIcon", ip.transform);
        ip.itemTitle = Txt("ItemTitle", ip.transform);
        ip.itemAmount = Txt("ItemAmount", ip.transform);
        ip.itemDescription = Txt("ItemDescription", ip.transform);
        Btn("Use", ip.transform, ip.UseCurentItem);
        Btn("Remove", ip.transform, ip.RemoveCurentItem);
        Btn("Close", ip.transform, ip.CloseItemInfoPanel);
        gm.panelMap = UI("Map", info, false);
        gm.mapImage = Img("MapImage", gm.panelMap.transform);

        // Crafting
        gm.panelCraft = UI("Craft", game, false);
        var craft = gm.panelCraft.transform;
        rm.btnTools = Btn("ToolsTab", craft).GetComponent<Image>();
        rm.btnWeapons = Btn("WeaponsTab", craft).GetComponent<Image>();
        rm.btnPotions = Btn("PotionsTab", craft).GetComponent<Image>();
        rm.btnHouse = Btn("HouseTab", craft).GetComponent<Image>();
        Btn("CloseCraft", craft, gm.OpenCraftMenu);
        gm.panelSlots = UI("Slots", craft);
        rm.slots = new GameObject[8];
        for (int i = 0; i < rm.slots.Length; i++)
        {
            var slot = Btn("CraftSlot" + i, gm.panelSlots.transform).gameObject;
            Img("Image", slot.transform);
            Txt("Text", slot.transform);
            rm.slots[i] = slot;
        }
        rm.r2_panel = UI("Recipe2", craft, false);
        Txt("Info", rm.r2_panel.transform);
        rm.btn_r2_rec_0 = Ingredient("Ingredient0", rm.r2_panel.transform);
        rm.btn_r2_rec_1 = Ingredient("Ingredient1", rm.r2_panel.transform);
        rm.btn_r2_rec_res = Ingredient("Result", rm.r2_panel.transform);
        rm.btn_r2_craft = Btn("Craft", rm.r2_panel.transform).gameObject;
        rm.btn_r2_cancel = Btn("Cancel", rm.r2_panel.transform).gameObject;
        rm.r3_panel = UI("Recipe3", craft, false);
        Txt("Info", rm.r3_panel.transform);
        rm.btn_r3_rec_0 = Ingredient("Ingredient0", rm.r3_panel.transform);
        rm.btn_r3_rec_1 = Ingredient("Ingredient1", rm.r3_panel.transform);
        rm.btn_r3_rec_2 = Ingredient("Ingredient2", rm.r3_panel.transform);
        rm.btn_r3_rec_res = Ingredient("Result", rm.r3_panel.transform);
        rm.btn_r3_craft = Btn("Craft", rm.r3_panel.transform).gameObject;
        rm.btn_r3_cancel = Btn("Cancel", rm.r3_panel.transform).gameObject;
        gm.panelProgress = UI("Progress", craft, false);
        gm.craftProgress = Img("CraftProgress", gm.panelProgress.transform);

        // Controllers
        var ctl = gm.canvasControllers.transform;
        gm.btnAction = Img("ActionButton", ctl);
        pc.weaponFillImg = Img("WeaponFill", gm.btnAction.transform);
        pc.weaponFillImg.fillAmount = 0;
        pc.btnRun = Img("RunFill", Img("RunButton", ctl).transform);
        pc.btnRun.enabled = false;
        gm.useButton = Btn("UseButton", ctl);
        gm.useButtonObject = gm.useButton.gameObject;
        gm.useButtonObject.SetActive(false);
        Btn("PauseButton", ctl, () => gm.SetPause(true));
        var toilet = Btn("ToiletButton", ctl).gameObject.AddComponent<GoToilet>();
        toilet.GetComponent<Button>().onClick.AddListener(toilet.DoToilet);
        toilet.fillImg = Img("ToiletFill", toilet.transform);
        toilet.fillImg.fillAmount = 0;
        toilet.blinkImg = Img("ToiletBlink", toilet.transform);
        toilet.toiletAS = Snd("ToiletSound", toilet.transform);
        toilet.clips = new[] { Clip("Toilet1"), Clip("Toilet2") };

        // Pause, death, level-up, loading
        var pause = gm.canvasPause.transform;
        Btn("Resume", pause, () => gm.SetPause(false));
        Btn("Save", pause, gm.GameSave);
        Btn("Replay", pause, gm.BtnReplay);
        Btn("Menu", pause, gm.BtnMenu);
        gm.savedScreen = Txt("SavedScreen", pause, "Game saved").gameObject;
        gm.savedScreen.SetActive(false);
        Txt("DieText", gm.canvasDie.transform, "You died");
        Btn("Replay", gm.canvasDie.transform, gm.BtnReplay);
        Btn("Menu", gm.canvasDie.transform, gm.BtnMenu);
        gm.lvlupTxt = Txt("LvlUpText", gm.canvasLvlUp.transform);
        gm.Loading = Txt("Loading", Canvas("CanvasLoading").transform, "Loading...");
        gm.Loading.enabled = false;

        // Tutorial
        var tutor = gm.canvasTutor.transform;
        gm.TutorNext = Btn("TutorNext", tutor, gm.NextTutor).gameObject;
        gm.TutorNext.SetActive(false);
        gm.tutorArrows = new GameObject[TutorialSteps];
        gm.tutorTxt = new GameObject[TutorialSteps];
        gm.tutorBlack = new GameObject[TutorialSteps];
        for (int i = 0; i < TutorialSteps; i++)
        {
            gm.tutorBlack[i] = Img("TutorBlack" + i, tutor).gameObject;
            gm.tutorArrows[i] = Img("TutorArrow" + i, tutor).gameObject;
            gm.tutorArrows[i].AddComponent<ArrowScale>();
            gm.tutorTxt[i] = Txt("TutorText" + i, tutor, "Tutorial step " + (i + 1) + " of " + TutorialSteps).gameObject;
            gm.tutorBlack[i].SetActive(false);
            gm.tutorArrows[i].SetActive(false);
            gm.tutorTxt[i].SetActive(false);
        }
    }

    static GameObject Ingredient(string name, Transform parent)
    {
        var go = UI(name, parent);
        Img("resImg", go.transform);
        Txt("Text", go.transform);
        Txt("Amount", Img("Image", go.transform).transform);
        return go;
    }

    /// <summary>A help pop-up: ActivatePanel shows or hides its SetActiveChild group, whose slow-motion child runs while shown.</summary>
    static void Help(Transform game)
    {
        var panel = UI("Help", game).AddComponent<ActivatePanel>();
        var group = UI("HelpGroup", panel.transform).AddComponent<SetActiveChild>();
        Txt("HelpText", group.transform, "Tap the action button to use your tool.");
        var slow = UI("HelpSlowMotion", group.transform).AddComponent<OnEnableTrigger>();
        slow.targetObject = Img("HelpOverlay", group.transform).gameObject;
        group.hideOnDisable = true;
        panel.child = new[] { group };
        Btn("HelpOpen", game, panel.SetEnable);
        Btn("HelpClose", group.transform, panel.SetDisable);
        foreach (Transform child in group.transform) child.gameObject.SetActive(false);
    }
}
