using System;
using System.Collections.Generic;
using CyneVik.GameConstructor;
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Object = UnityEngine.Object;

/// <summary>
/// The game's scene, built in code as the engine would load it from the scene file: every object
/// the scripts find by name or tag or are handed in the inspector, with blank materials and sprites
/// in place of art. Scene 1 is the normal game and scene 0 the creative one; the program and the
/// tests both load it through Register.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Prefab and phantom index: 0 floor, 1 wall, 2 door, 3 stairs, 4 ceiling, 5 water maker,
    /// 6 fireplace, 7 chest, 8 window, 9 column, 10 blank (column phantom), 11 palm box, 12 spikes,
    /// 13 blank (wall torch phantom), 14 floor torch, 15 net, 16 bed, 17 table.
    /// </summary>
    static readonly string[] PrefabNames = { "Floor", "Wall", "Door", "Stairs", "Ceil", "WaterMaker", "FirePlace", "Chest", "Window", "Column", "Blank", "PalmBox", "Spikes", "Blank", "FloorTorch", "Net", "Bed", "Table" };

    /// <summary>
    /// The names BuildTrigger finds the phantoms by; 9 and 10 are the same column phantom.
    /// </summary>
    static readonly string[] PhantomNames = { "planksPhantom", "wallPhantom", "doorPhantom", "stairsPhantom", "ceil_1_Phantom", "watermakerPhantom", "fireplacePhantom", "chestPhantom", "windowPhantom", "columnPhantom", "columnPhantom", "palmboxPhantom", "spikesPhantom", "wallTorchPhantom", "floorTorchPhantom", "netPhantom", "bedPhantom", "tablePhantom" };

    // Box of each piece and of its phantom, by the index above. A floor or ceiling tile is 2 by 2.
    static readonly float[] CenterY = { 0f, 1.25f, 1.25f, 1.25f, 0f, 0.25f, 0.25f, 0.3f, 1.25f, 1.25f, 1.25f, 0.3f, 0.1f, 0f, 0.5f, 0.05f, 0.3f, 0.4f };
    static readonly Vector3[] Sizes =
    {
        new Vector3(2f, 0.1f, 2f), new Vector3(0.1f, 2.5f, 2f), new Vector3(0.1f, 2.5f, 2f), new Vector3(2f, 0.2f, 2f),
        new Vector3(2f, 0.1f, 2f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0.6f, 0.6f),
        new Vector3(0.1f, 2.5f, 2f), new Vector3(0.2f, 2.5f, 0.2f), new Vector3(0.2f, 2.5f, 0.2f), new Vector3(1f, 0.6f, 1f),
        new Vector3(2f, 0.2f, 2f), new Vector3(0.2f, 0.5f, 0.2f), new Vector3(0.2f, 1f, 0.2f), new Vector3(2f, 0.1f, 1f),
        new Vector3(1f, 0.6f, 2f), new Vector3(1f, 0.8f, 1f)
    };

    // Building costs by phantom index, as pairs of item id and count (1 plank, 2 scrap, 10 rope).
    static readonly int[][] BuildCosts =
    {
        new[] { 1, 4, 10, 2 }, new[] { 1, 4, 10, 2 }, new[] { 1, 6, 10, 2 }, new[] { 1, 6, 10, 2 }, new[] { 1, 4, 10, 2 },
        new[] { 1, 5, 2, 10 }, new[] { 1, 4, 2, 6 }, new[] { 1, 8, 10, 2 }, new[] { 1, 4, 10, 2 }, new[] { 1, 2, 10, 1 },
        new[] { 1, 2, 10, 1 }, new[] { 1, 6, 2, 2 }, new[] { 1, 2, 2, 4 }, new[] { 1, 1 }, new[] { 1, 2 },
        new[] { 10, 6, 1, 2 }, new[] { 1, 8, 10, 4 }, new[] { 1, 6, 10, 2 }
    };

    // Craft entries: the product's item id and its cost. Entry 0 (rope) is always open, 1 to 5 are
    // the tutorial's (hammer, bucket, cup, fishing rod, spear), 6 and 7 open by level.
    static readonly int[] CraftIds = { 10, 12, 7, 30, 34, 19, 13, 8 };
    static readonly int[][] CraftCosts =
    {
        new[] { 4, 2 }, new[] { 1, 2, 10, 2 }, new[] { 2, 4, 10, 1 }, new[] { 2, 2 },
        new[] { 1, 2, 10, 3 }, new[] { 1, 3, 2, 2 }, new[] { 1, 2, 2, 4 }, new[] { 1, 4, 10, 2 }
    };

    // Build entries opened by level (CharacterStats) and by the tutorial; the floor is always open.
    static readonly int[] LevelBuilds = { 1, 2, 3, 4, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };
    static readonly int[] TutorBuilds = { 5, 6 };

    // Items with an info panel in the inventory.
    static readonly int[] InfoItems = { 1, 2, 4, 7, 8, 10, 11, 12, 13, 15, 16, 19, 30, 34, 35 };

    static Material blank;
    static ItemInfo_Manager info;

    /// <summary>
    /// Registers the two scenes under the build indexes the game loads them by.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(1, "Game", () => Build(false));
        EngineHost.RegisterScene(0, "Creative", () => Build(true));
    }

    /// <summary>
    /// Builds the whole scene. The save manager comes first, as its Awake loads the save that the
    /// other scripts read; every reference is set before the engine wakes the objects.
    /// </summary>
    static void Build(bool creative)
    {
        blank = new Material(Shader.Find("Standard")) { name = "Blank" };

        SaveLoadManager slm = Make<SaveLoadManager>("SAVE_MANAGER", null);
        slm.creativeToggle = creative;
        slm.FMODEvent_destroy = "event:/destroy";
        Make<GameConstructor>("GameConstructor", null).unityAdGameId = "0000000";
        Make<ShopController>("ShopController", null);

        // Weather: the sun, the rain and splash objects, six colour packs from night to dusk.
        WeatherMaster wm = Make<WeatherMaster>("WeatherMaster", null);
        wm.slManager = slm;
        wm.sun = Make<Light>("Sun", wm.transform);
        wm.rainChar_1 = Off(Mesh(Make("RainChar_1", wm.transform)));
        wm.rainChar_2 = Off(Mesh(Make("RainChar_2", wm.transform)));
        wm.splashChar = Off(Mesh(Make("SplashChar", wm.transform)));
        wm.rainPause = Off(Mesh(Make("RainPause", wm.transform)));
        wm.splashPause = Off(Mesh(Make("SplashPause", wm.transform)));
        wm.highStormFactor = new Color(0.6f, 0.6f, 0.65f);
        wm.lowStormFactor = new Color(0.5f, 0.5f, 0.55f);
        Color[] sky = { new Color(0.05f, 0.07f, 0.15f), new Color(0.9f, 0.55f, 0.35f), new Color(0.5f, 0.65f, 0.9f), new Color(0.25f, 0.5f, 0.9f), new Color(0.95f, 0.5f, 0.3f), new Color(0.3f, 0.2f, 0.35f) };
        float[] sunLight = { 0.2f, 0.6f, 0.9f, 1f, 0.6f, 0.3f };
        for (int i = 0; i < 6; i++)
        {
            wm.colors[i].highGradientColor = sky[i];
            wm.colors[i].lowGradientColor = Color.Lerp(sky[i], Color.white, 0.4f);
            wm.colors[i].sunHaloColor = Color.Lerp(sky[i], Color.white, 0.7f);
            wm.colors[i].sunColor = new Color(1f, 0.95f, 0.85f, sunLight[i]);
        }

        // The player: stats and interactions on the body, the camera, the hands with the tools.
        GameObject player = Make("Player", null, typeof(Interactions), typeof(CharacterStats), typeof(FirstPersonController));
        player.tag = "Player";
        player.transform.position = new Vector3(0f, 2f, 0f);
        Interactions interactions = player.GetComponent<Interactions>();
        CharacterStats stats = player.GetComponent<CharacterStats>();
        stats.deathSpeed = 0.005f;
        GameObject cam = Make("MainCamera", player.transform, typeof(Camera), typeof(IOGFXPostProcessing), typeof(CamCullingMatrix));
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0f, 0.7f, 0f);
        cam.GetComponent<CamCullingMatrix>()._camera = cam.GetComponent<Camera>();
        GameObject hands = Make("Hands", cam.transform, typeof(Animator), typeof(AnimatorScript), typeof(ActiveItem));
        ActiveItem activeItem = hands.GetComponent<ActiveItem>();
        // Models for items 11 (hook), 12 (hammer), 13, 19 (spear) and 34 (fishing rod).
        string[] tools = { "HookModel", "Hammer", "Axe", "Spear", "FishingRod" };
        activeItem.items = new GameObject[tools.Length];
        for (int i = 0; i < tools.Length; i++)
        {
            activeItem.items[i] = Off(Make(tools[i], hands.transform));
        }
        Hook hook = Add<Hook>(activeItem.items[0]);
        Cork cork = Make<Cork>("Cork", activeItem.items[4].transform);
        cork.fish_1 = Off(Make("Fish_1", cork.transform));
        cork.fish_2 = Off(Make("Fish_2", cork.transform));
        activeItem.interactions = interactions;
        activeItem.anim = hands.GetComponent<Animator>();
        interactions.activeItem = activeItem;
        AnimatorScript animEvents = hands.GetComponent<AnimatorScript>();
        animEvents.activeSlot = activeItem;
        animEvents.anim = activeItem.anim;
        animEvents.interaction = interactions;
        animEvents.corkScript = cork;
        animEvents.fpc = player.GetComponent<FirstPersonController>();
        slm.character = player.transform;
        slm.statsScript = stats;
        slm.weatherMaster = wm;

        Shark shark = Make<Shark>("Shark", null);
        shark.transform.position = new Vector3(-30f, 0.2f, -45f);
        shark.player = player.transform;
        Box(shark.gameObject, Vector3.zero, new Vector3(1f, 2f, 3f), true);
        animEvents.shark = shark;
        slm.shark = shark.transform;

        TutorialManager tutor = Make<TutorialManager>("TutorialManager", null);
        tutor.player = player.transform;
        tutor.cam = cam.transform;
        tutor.sharkT = shark.transform;
        tutor.sharkG = shark.gameObject;
        tutor.statsScript = stats;
        tutor.hookScript = hook;
        slm.tutorManager = tutor;

        // Build previews under "Phantoms", each with its free-space check, switched off until used.
        GameObject phantoms = Make("Phantoms", null);
        CheckFreeSpace[] checks = new CheckFreeSpace[PhantomNames.Length];
        for (int i = 0; i < PhantomNames.Length; i++)
        {
            if (i == 10)
            {
                checks[i] = checks[9];
                continue;
            }
            GameObject phantom = Make(PhantomNames[i], phantoms.transform, typeof(PhantomScript), typeof(CheckFreeSpace));
            Box(phantom, new Vector3(0f, CenterY[i], 0f), Sizes[i], true).enabled = false;
            PhantomScript look = phantom.GetComponent<PhantomScript>();
            look.renderers = new[] { Mesh(Make("Mesh", phantom.transform)).GetComponent<MeshRenderer>() };
            look.renderers[0].enabled = false;
            checks[i] = phantom.GetComponent<CheckFreeSpace>();
            checks[i].enabled = false;
            checks[i].phantomScript = look;
            checks[i].isFloor = i == 0;
            checks[i].isCeil = i == 4;
            checks[i].isPalmbox = i == 11;
            checks[i].isBed = i == 16;
            Cost(BuildCosts[i], out checks[i].neededIds, out checks[i].neededQs);
        }
        BuildTrigger buildTrigger = Make<BuildTrigger>("BuildTrigger", null);
        buildTrigger.phantoms = new GameObject[PhantomNames.Length];
        buildTrigger.triggers = new GameObject[PhantomNames.Length];
        for (int i = 0; i < PhantomNames.Length; i++)
        {
            buildTrigger.triggers[i] = Off(Make("Anchors_" + i, buildTrigger.transform));
        }
        interactions.buildTrigger = buildTrigger;
        Make<CheckSupports>("CheckSupports", null);

        // The interface: GUI_manager with its panels, each shown and hidden by its animator.
        GameObject canvas = Make("Canvas", null, typeof(GUI_manager), typeof(GraphicRaycaster));
        GUI_manager gui = canvas.GetComponent<GUI_manager>();
        stats.guiManager = gui;
        activeItem.guiManager = gui;
        info = Make<ItemInfo_Manager>("ItemInfo", canvas.transform);
        gui.ItemInfo_Panel = info;
        info.Sprites_by_id = new Sprite[128];
        for (int i = 0; i < info.Sprites_by_id.Length; i++)
        {
            info.Sprites_by_id[i] = new Sprite { name = "Item_" + i };
        }

        gui.GameplayMainFrame = Make<Animator>("GameplayMainFrame", canvas.transform);
        Transform frame = gui.GameplayMainFrame.transform;
        stats.health = Make("HealthBar", frame);
        stats.healthBar = Make<Image>("Fill", stats.health.transform);
        stats.food = Make("FoodBar", frame);
        stats.foodBar = Make<Image>("Fill", stats.food.transform);
        stats.water = Make("WaterBar", frame);
        stats.waterBar = Make<Image>("Fill", stats.water.transform);
        stats.exp = Make("ExpBar", frame, typeof(Slider), typeof(Animator));
        stats.expBar = stats.exp.GetComponent<Slider>();
        stats.anim = stats.exp.GetComponent<Animator>();
        stats.lvlText = Make<Text>("LvlText", stats.exp.transform);
        slm.daysText = wm.daystext = Make<Text>("DaysText", frame);
        tutor.questInfoAnim = Make<Animator>("QuestInfo", frame);
        tutor.questInfo = Add<Text>(tutor.questInfoAnim.gameObject);
        stats.dmgIndi = Make<DamageIndicator>("DamageIndicator", frame);
        stats.dmgIndi.overlay = Off(Make("Overlay", stats.dmgIndi.transform));
        shark.indicator = Off(Make("SharkIndicator", frame));
        animEvents.blocker = Off(Make("Blocker", frame));
        // Action buttons by the index ActiveItem uses: 0 take, 1 hook, 2 hammer, 7 spear.
        string[] actions = { "Take", "Hook", "Build", "Action3", "Action4", "Action5", "Action6", "Spear" };
        activeItem.actionButtons = new GameObject[actions.Length];
        for (int i = 0; i < actions.Length; i++)
        {
            activeItem.actionButtons[i] = Off(Make("Action" + actions[i], frame));
        }
        tutor.planButton = activeItem.actionButtons[2];
        GameObject canBuild = Make("BuildBttn", frame);
        GameObject cantBuild = Off(Make("CantBuildBttn", frame));
        foreach (CheckFreeSpace check in checks)
        {
            check.buttonCanBuild = canBuild;
            check.buttonCantBuild = cantBuild;
        }

        // Inventory: 12 cells in the panel and 8 hotbar slots, the player's 20 slots in that order.
        // The hotbar shows in game, in the inventory and beside a chest; the last two mirror the first.
        gui.InventoryPanel = Make<Animator>("InventoryPanel", canvas.transform);
        ToggleGroup cellsGroup = Add<ToggleGroup>(gui.InventoryPanel.gameObject);
        cellsGroup.allowSwitchOff = true;
        gui.Сells_ToggleGroup = cellsGroup;
        List<MyId> inventoryCells = new List<MyId>();
        for (int i = 0; i < 12; i++)
        {
            inventoryCells.Add(SlotCell("Cell_" + i, gui.InventoryPanel.transform, cellsGroup));
        }
        gui.BotFastInventoryPanel = Make<Animator>("BotFastInventoryPanel", canvas.transform);
        gui.FastInventoryPanel_ingame = Make("FastInventoryPanel_ingame", gui.BotFastInventoryPanel.transform, typeof(ToggleGroup));
        gui.FastInventoryPanel_in_inventory = Off(Make("FastInventoryPanel_in_inventory", gui.BotFastInventoryPanel.transform));
        gui.FastInventoryPanel_in_chest = Off(Make("FastInventoryPanel_in_chest", gui.BotFastInventoryPanel.transform));
        ToggleGroup hotbarGroup = gui.FastInventoryPanel_ingame.GetComponent<ToggleGroup>();
        MyId[] hotbar = new MyId[8];
        for (int i = 0; i < hotbar.Length; i++)
        {
            hotbar[i] = SlotCell("Slot_" + (12 + i), gui.FastInventoryPanel_ingame.transform, hotbarGroup);
            hotbar[i].activeSlot = activeItem;
            foreach (GameObject panel in new[] { gui.FastInventoryPanel_in_inventory, gui.FastInventoryPanel_in_chest })
            {
                MyId mirror = Cell("Slot_" + (12 + i), panel.transform, cellsGroup, hotbar[i].slot);
                mirror.inventory = true;
                mirror.gameMyIdScrpt = hotbar[i];
                inventoryCells.Add(mirror);
            }
        }
        // The first hotbar slot starts chosen, so the item in it is in hand.
        hotbar[0].my_toggle.isOn = true;
        slm.slotOne = hotbar[0].my_toggle;
        slm.playerSlots = new List<Pickable>();
        foreach (MyId cell in inventoryCells.GetRange(0, 12))
        {
            slm.playerSlots.Add(cell.slot);
        }
        tutor.hotbar = new Pickable[hotbar.Length];
        for (int i = 0; i < hotbar.Length; i++)
        {
            slm.playerSlots.Add(hotbar[i].slot);
            tutor.hotbar[i] = hotbar[i].slot;
        }
        slm.slotsPropID = new List<int>(new int[20]);
        slm.slotsPropCond = new List<int>(new int[20]);
        slm.slotsPropQuant = new List<int>(new int[20]);
        slm.slotsPropStack = new List<int>(new int[20]);
        tutor.inventoryWindow = gui.FastInventoryPanel_in_inventory;
        foreach (MyId cell in hotbar)
        {
            MyId c = cell;
            c.my_toggle.onValueChanged.AddListener(on => c.SetID_in_that_cell());
        }
        foreach (MyId cell in inventoryCells)
        {
            MyId c = cell;
            c.my_toggle.onValueChanged.AddListener(on => info.Inventory_ItemToggle(c));
        }

        // Crafting: one entry per recipe, showing its product, with the recipe's BuildingScript.
        gui.CraftingPanel = Make<Animator>("CraftingPanel", canvas.transform);
        ToggleGroup craftGroup = Add<ToggleGroup>(gui.CraftingPanel.gameObject);
        craftGroup.allowSwitchOff = true;
        MyId[] crafts = new MyId[CraftIds.Length];
        for (int i = 0; i < crafts.Length; i++)
        {
            crafts[i] = Entry("Craft_" + CraftIds[i], gui.CraftingPanel.transform, craftGroup, CraftIds[i]);
            BuildingScript recipe = Add<BuildingScript>(crafts[i].gameObject);
            Cost(CraftCosts[i], out recipe.neededIds, out recipe.neededQs);
            MyId c = crafts[i];
            c.my_toggle.onValueChanged.AddListener(on =>
            {
                recipe.Check(c.my_toggle);
                info.Crafting_ItemToggle(c);
            });
            info.crafting_items.Add(InfoPanel("Craft", CraftIds[i]));
        }
        tutor.craftToggles = new Toggle[5];
        tutor.craftImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            tutor.craftToggles[i] = crafts[i + 1].my_toggle;
            tutor.craftImages[i] = crafts[i + 1].my_item.GetComponent<Image>();
        }
        stats.craftToggles = new[] { crafts[6].my_toggle, crafts[7].my_toggle };
        stats.craftImages = new[] { crafts[6].my_item.GetComponent<Image>(), crafts[7].my_item.GetComponent<Image>() };
        stats.craftTexts = new[] { Make("Lock", crafts[6].transform, typeof(Text)), Make("Lock", crafts[7].transform, typeof(Text)) };

        // Building: one entry per phantom, with the button that shows the materials it needs.
        gui.BuildPanel = Make<Animator>("BuildPanel", canvas.transform);
        ToggleGroup buildGroup = Add<ToggleGroup>(gui.BuildPanel.gameObject);
        BuildMenuToggleEnabler enabler = Add<BuildMenuToggleEnabler>(gui.BuildPanel.gameObject);
        MyId[] builds = new MyId[PhantomNames.Length];
        enabler.toggles = new Toggle[builds.Length];
        for (int i = 0; i < builds.Length; i++)
        {
            // Build entries show ids from 100 up, so none is taken for an empty choice (id 0).
            builds[i] = Entry("Build_" + i, gui.BuildPanel.transform, buildGroup, 100 + i);
            BuildButton button = Make<BuildButton>("BuildButton", builds[i].transform);
            button.buildScript = checks[i];
            button.bttnAct = Make("Active", button.transform);
            button.bttnDea = Off(Make("Inactive", button.transform));
            button.text1 = Make<Text>("Count1", button.transform);
            button.text2 = Make<Text>("Count2", button.transform);
            enabler.toggles[i] = builds[i].my_toggle;
            MyId c = builds[i];
            c.my_toggle.onValueChanged.AddListener(on =>
            {
                info.Building_ItemToggle(c);
                enabler.Remember();
            });
            info.building_items.Add(InfoPanel("Build", 100 + i));
        }
        tutor.buildToggles = new Toggle[TutorBuilds.Length];
        tutor.buildImages = new Image[TutorBuilds.Length];
        for (int i = 0; i < TutorBuilds.Length; i++)
        {
            tutor.buildToggles[i] = builds[TutorBuilds[i]].my_toggle;
            tutor.buildImages[i] = builds[TutorBuilds[i]].my_item.GetComponent<Image>();
        }
        stats.buildToggles = new Toggle[LevelBuilds.Length];
        stats.buildImages = new Image[LevelBuilds.Length];
        stats.buildTexts = new GameObject[LevelBuilds.Length];
        for (int i = 0; i < LevelBuilds.Length; i++)
        {
            stats.buildToggles[i] = builds[LevelBuilds[i]].my_toggle;
            stats.buildImages[i] = builds[LevelBuilds[i]].my_item.GetComponent<Image>();
            stats.buildTexts[i] = Make("Lock", builds[LevelBuilds[i]].transform, typeof(Text));
        }
        foreach (int id in InfoItems)
        {
            info.inventory_items.Add(InfoPanel("Item", id));
        }

        gui.BlackScreen = Make<Animator>("BlackScreen", canvas.transform);
        // The chest window: its cells are bound to a chest's slots when it is opened.
        gui.chest_inventory = Make<Animator>("ChestInventory", canvas.transform);
        ChestCells chestCells = Add<ChestCells>(gui.chest_inventory.gameObject);
        ToggleGroup chestGroup = Add<ToggleGroup>(gui.chest_inventory.gameObject);
        chestGroup.allowSwitchOff = true;
        chestCells.actionsScript = interactions;
        chestCells.myIdScripts = new MyId[12];
        for (int i = 0; i < chestCells.myIdScripts.Length; i++)
        {
            chestCells.myIdScripts[i] = Cell("ChestCell_" + i, gui.chest_inventory.transform, chestGroup, null);
            chestCells.myIdScripts[i].enabled = false;
        }

        // Menus: the main menu with Continue and the two New Game buttons, settings with the
        // language switch (on is English, off Russian), the new game question and the death screen.
        gui.mainMenu = Make<Animator>("MainMenu", canvas.transform);
        slm.continueBttn = MenuButton("Continue", gui.mainMenu.transform);
        slm.newGameWC = MenuButton("NewGameWithConfirm", gui.mainMenu.transform);
        slm.newGameWOC = MenuButton("NewGame", gui.mainMenu.transform);
        MenuButton("Settings", gui.mainMenu.transform);
        MenuButton("Quit", gui.mainMenu.transform);
        gui.settingPanel = Make<Animator>("SettingsPanel", canvas.transform);
        SettingsMenuToggle lang = Make<SettingsMenuToggle>("Language", gui.settingPanel.transform);
        lang.toggleRefs.onPart.active = Make("OnActive", lang.transform);
        lang.toggleRefs.onPart.passive = Off(Make("OnPassive", lang.transform));
        lang.toggleRefs.offPart.active = Off(Make("OffActive", lang.transform));
        lang.toggleRefs.offPart.passive = Make("OffPassive", lang.transform);
        lang.toggleRefs.toggleValue = true;
        lang.Do_On.AddListener(slm.LangEn);
        lang.Do_Off.AddListener(slm.LangRu);
        slm.langToggle = lang;
        gui.newGameAcceptPanel = Make<Animator>("NewGameAcceptPanel", canvas.transform);
        gui.deadScreen = Make<Animator>("DeadScreen", canvas.transform);
        Add<DeadScreen>(gui.deadScreen.gameObject);

        Transform pages = Make("TutorialPages", canvas.transform).transform;
        tutor.pages = new GameObject[45];
        tutor.pageAnims = new Animator[45];
        for (int i = 0; i < tutor.pages.Length; i++)
        {
            tutor.pageAnims[i] = Make<Animator>("Page_" + i, pages);
            tutor.pages[i] = tutor.pageAnims[i].gameObject;
        }

        // Sea and sky: the dome and the water follow the camera and the player, the sun disc the light.
        Make<SkyDome>("SkyDome", null).camTransform = cam.transform;
        Sun sunDisc = Make<Sun>("SunDisc", null);
        sunDisc.directionalLight = wm.sun;
        sunDisc.camTransform = cam.transform;
        SUNReflection reflection = Make<SUNReflection>("SunReflection", null);
        reflection.sunTransform = sunDisc.transform;
        reflection.camTransform = cam.transform;
        WaterMover water = Make<WaterMover>("Water", null);
        water.tag = "Water";
        water.charTrans = player.transform;

        slm.prefabs = Prefabs();
    }

    /// <summary>
    /// The 18 raft pieces SaveLoadManager places, kept as prefab templates. Pieces are tagged "Raft"
    /// (ceilings "Ceil") on the "Raft" layer, and named so that their clones carry the names the
    /// scripts compare, such as "Floor(Clone)".
    /// </summary>
    static GameObject[] Prefabs()
    {
        int raftLayer = LayerMask.NameToLayer("Raft");
        Material burnt = new Material(blank) { name = "Burnt" };
        GameObject[] prefabs = new GameObject[PrefabNames.Length];
        for (int i = 0; i < prefabs.Length; i++)
        {
            prefabs[i] = Make(PrefabNames[i], null);
            if (i == 10 || i == 13)
            {
                continue;
            }
            prefabs[i].tag = i == 4 ? "Ceil" : "Raft";
            prefabs[i].layer = raftLayer;
            // Spikes, net and bed are found by the name of the collider child they carry.
            GameObject body = i == 12 ? Part("thorns", prefabs[i]) : i == 15 ? Part("web", prefabs[i]) : i == 16 ? Part("bed", prefabs[i]) : prefabs[i];
            Box(body, new Vector3(0f, CenterY[i], 0f), Sizes[i], false);
        }
        foreach (int i in new[] { 0, 3, 4 })
        {
            Add<Floor>(prefabs[i]).health = 100f;
        }

        // Wall: a torch holder on each side, each torch with its fire, both away until added.
        WallTorchController wall = Add<WallTorchController>(prefabs[1]);
        GameObject[] triggers = new GameObject[2], torches = new GameObject[2], fires = new GameObject[2];
        for (int s = 0; s < 2; s++)
        {
            string side = s == 0 ? "Right" : "Left";
            Vector3 spot = new Vector3(0.15f, 1.5f, s == 0 ? 0.6f : -0.6f);
            triggers[s] = Part("Trigger" + side, prefabs[1]);
            Box(triggers[s], spot, new Vector3(0.3f, 0.5f, 0.4f), true);
            torches[s] = Off(Mesh(Part("Torch" + side, prefabs[1])));
            torches[s].transform.localPosition = spot;
            fires[s] = Off(Part("Fire", torches[s]));
        }
        wall.triggerRight = triggers[0];
        wall.triggerLeft = triggers[1];
        wall.torchRight = torches[0];
        wall.torchLeft = torches[1];
        wall.fireRight = fires[0];
        wall.fireLeft = fires[1];
        wall.timerR = wall.timerL = wall.burnTime;
        wall.fired = burnt;

        // Water maker, fireplace and chest keep their script on the child "Trigger", above the body.
        WaterMaker maker = Add<WaterMaker>(Station(prefabs[5]));
        maker.wood = Off(Part("Wood", maker.gameObject));
        maker.water = Off(Part("Water", maker.gameObject));
        maker.fire = Off(Part("Fire", maker.gameObject));
        maker.cup = Off(Part("Cup", maker.gameObject));
        maker.cupWater = Off(Part("CupWater", maker.gameObject));
        FirePlace fireplace = Add<FirePlace>(Station(prefabs[6]));
        fireplace.wood = Off(Part("Wood", fireplace.gameObject));
        fireplace.fat = Off(Part("Fat", fireplace.gameObject));
        fireplace.food = Off(Part("Food", fireplace.gameObject));
        fireplace.fire = Off(Part("Fire", fireplace.gameObject));
        Chest chest = Add<Chest>(Station(prefabs[7]));
        for (int i = 0; i < 12; i++)
        {
            chest.slots.Add(Add<Pickable>(Part("Slot_" + i, chest.gameObject)));
        }
        chest.IDs = new List<int>(new int[12]);
        chest.conds = new List<int>(new int[12]);
        chest.quants = new List<int>(new int[12]);
        chest.stacks = new List<int>(new int[12]);

        // Palm box: the child "Box" with three coconuts, each dropping a coconut item when grown.
        GameObject nut = Make("Coconut", null, typeof(Pickable));
        EngineHost.MakePrefab(nut);
        PalmBox palmBox = Add<PalmBox>(Part("Box", prefabs[11]));
        GameObject nuts = Part("Nuts", palmBox.gameObject);
        palmBox.coconuts = new Coconut[3];
        for (int i = 0; i < palmBox.coconuts.Length; i++)
        {
            palmBox.coconuts[i] = Add<Coconut>(Part("Coconut_" + (i + 1), nuts));
            palmBox.coconuts[i].transform.localPosition = new Vector3(0.2f * (i - 1), 1.5f, 0f);
            palmBox.coconuts[i].coconut = nut;
        }

        FloorTorch floorTorch = Add<FloorTorch>(prefabs[14]);
        floorTorch.torch = Mesh(Part("Torch", prefabs[14]));
        floorTorch.fire = Off(Part("Fire", floorTorch.torch));
        floorTorch.fired = burnt;

        foreach (GameObject prefab in prefabs)
        {
            EngineHost.MakePrefab(prefab);
        }
        return prefabs;
    }

    /// <summary>
    /// Adds the child "Trigger" of a water maker, fireplace or chest: a trigger box above the body,
    /// turned with the piece when it is placed.
    /// </summary>
    static GameObject Station(GameObject piece)
    {
        GameObject trigger = Part("Trigger", piece);
        trigger.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        Box(trigger, Vector3.zero, new Vector3(1.2f, 0.8f, 1.2f), true);
        return trigger;
    }

    /// <summary>
    /// An inventory cell that shows a slot: toggle, icon, counter and condition bar.
    /// </summary>
    static MyId Cell(string name, Transform parent, ToggleGroup group, Pickable slot)
    {
        GameObject go = Make(name, parent, typeof(Toggle), typeof(MyId));
        MyId cell = go.GetComponent<MyId>();
        cell.slot = slot;
        cell.isSlot = true;
        cell.my_toggle = go.GetComponent<Toggle>();
        cell.my_toggle.group = group;
        cell.my_item = Make("Item", go.transform, typeof(Image));
        cell.my_counter = Off(Make("Counter", go.transform, typeof(Text)));
        cell.health = Make<Image>("Health", go.transform);
        cell.Item_info_manager = info;
        return cell;
    }

    /// <summary>
    /// A cell that holds one of the player's slots itself.
    /// </summary>
    static MyId SlotCell(string name, Transform parent, ToggleGroup group)
    {
        MyId cell = Cell(name, parent, group, null);
        cell.slot = Add<Pickable>(cell.gameObject);
        return cell;
    }

    /// <summary>
    /// A craft or build entry: a cell whose own slot holds the id it shows.
    /// </summary>
    static MyId Entry(string name, Transform parent, ToggleGroup group, int id)
    {
        MyId entry = SlotCell(name, parent, group);
        entry.isSlot = false;
        entry.slot.propID[0] = id;
        entry.slot.quantity[0] = 1;
        return entry;
    }

    /// <summary>
    /// A main menu button with its active and inactive skins and its label.
    /// </summary>
    static GameObject MenuButton(string name, Transform parent)
    {
        MainMenuButton_Type1 button = Make<MainMenuButton_Type1>(name, parent);
        button.interactable = true;
        button.myRefs.ActiveObj = Make("Active", button.transform);
        button.myRefs.DeactiveObj = Off(Make("Inactive", button.transform));
        button.myRefs.Texts.Add(Make<Text>("Label", button.transform));
        return button.gameObject;
    }

    /// <summary>
    /// An item info panel, found by ItemInfo_Manager through the id.
    /// </summary>
    static ItemInfo_Manager.ItemInfoPanel InfoPanel(string kind, int id)
    {
        return new ItemInfo_Manager.ItemInfoPanel { name = "", InfoPanel_anim = Make<Animator>(kind + "Info_" + id, info.transform), my_id = id };
    }

    /// <summary>
    /// Splits id and count pairs into the two arrays the recipe scripts read.
    /// </summary>
    static void Cost(int[] pairs, out int[] ids, out int[] counts)
    {
        ids = new int[pairs.Length / 2];
        counts = new int[pairs.Length / 2];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = pairs[2 * i];
            counts[i] = pairs[2 * i + 1];
        }
    }

    /// <summary>
    /// A new object under parent (none for a root) with the given components.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A child of a prefab part, with the part's tag and layer.
    /// </summary>
    static GameObject Part(string name, GameObject parent)
    {
        GameObject go = Make(name, parent.transform);
        go.tag = parent.tag;
        go.layer = parent.layer;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Gives the object a renderer with the blank material.
    /// </summary>
    static GameObject Mesh(GameObject go)
    {
        Add<MeshRenderer>(go).sharedMaterial = blank;
        return go;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
