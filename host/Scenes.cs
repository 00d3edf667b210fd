// The build's two scenes, built from code the way the engine would load them: 0 the main menu, 1 the
// game. Each holds the objects the scripts find by tag or name, their components and the references
// the Inspector would set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Menu and Game are handed to Engine.RegisterScene as methods rather than called here.
/// </summary>
public static class Scenes
{
    /// <summary>Makes the prefabs and registers the build's scene list.</summary>
    public static void Register()
    {
        // Prefabs.Make comes first because Game reads Prefabs fields such as bobber, hook, pieces,
        // items and shark, which must be set before that scene is built.
        Prefabs.Make();
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Game);
    }

    static void Menu()
    {
        // Every menu widget hangs under Canvas, while MainMenu, LoadMap and Localization share a
        // separate MainMenu object.
        Transform canvas = Obj("Canvas").transform;
        GameObject load = Button(canvas, "LoadButton");
        GameObject lang = Button(canvas, "LangButton");
        GameObject rate = Button(canvas, "RateButton");
        // Facebook and DataPrivacyButton are created but handed to no component here.
        Button(canvas, "Facebook");
        Button(canvas, "DataPrivacyButton");
        // Unlike the other buttons, DeleteButton gets an empty third argument and false; MainMenu
        // takes its caption as deleteText and LoadMap the object itself.
        GameObject delete = Button(canvas, "DeleteButton", "", false);
        // DeletePanel starts inactive, and AskText, YesButton and NoButton are made as its
        // children inside the MainMenu setup, so they stay hidden with it.
        GameObject ask = Obj("DeletePanel", canvas, active: false);
        GameObject progress = Obj("ProgressBg", canvas);
        GameObject menu = Obj("MainMenu");
        menu.Add<MainMenu>(m =>
        {
            m.loadButton = load; m.langButton = lang; m.rateButton = rate;
            m.buttonText = load.Caption(); m.deleteText = delete.Caption();
            m.deleteTextAsk = Label(ask.transform, "AskText"); m.yesText = Button(ask.transform, "YesButton").Caption();
            m.noText = Button(ask.transform, "NoButton").Caption(); m.errorText = Label(canvas, "ErrorText");
            m.progressImageBg = progress; m.progressImage = Picture(progress.transform, "Progress"); m.progressValue = Label(progress.transform, "Value");
            // Nine sprites named Flag plus the code, FlagEN first and FlagTR last; MainMenu
            // receives them in exactly this order.
            m.flags = new[] { "EN", "DE", "CN", "PT", "FR", "UA", "RU", "SP", "TR" }.Select(f => new Sprite("Flag" + f)).ToArray();
        });
        menu.Add<LoadMap>(l => l.deleteSavesButton = delete);
        menu.Add<Localization>();
    }

    /// <summary>
    /// A tool button starts inactive with Image and Button on itself and one child, Icon, so Icon
    /// is child 0 of every tool button.
    /// </summary>
    static GameObject ToolButton(Transform parent, string name)
    {
        GameObject go = Obj(name, parent, active: false);
        go.Add<Image>();
        go.Add<Button>();
        Picture(go.transform, "Icon");
        return go;
    }

    static GameObject Hand(Transform hand, string name) { return Obj(name, hand, active: false); }

    /// <summary>
    /// Makes a panel of count slots named in creation order, e.g. count 6 gives Slot0 to Slot5.
    /// </summary>
    static Transform Slots(Transform parent, string name, int count)
    {
        Transform panel = Obj(name, parent).transform;
        for (int i = 0; i < count; i++)
            Obj("Slot" + i, panel).Add<Image>().gameObject.Add<Slot>(s => { s.empty = new Color(1, 1, 1, 0.3f); s.full = Color.white; });
        return panel;
    }

    /// <summary>
    /// Builds in an order where each setup only uses objects made before it: the sea, the UI, the
    /// player, the GameController components, then the world.
    /// </summary>
    static void Game()
    {
        // The sea: a trigger that the player swims in, and a surface that the hook lands on, both just
        // below the raft's floors.
        GameObject water = Obj("Water", tag: "Water", layer: 4).At(0, -50.1f, 0);
        // The box is 100 high around y -50.1, so its top is at -50.1 + 50 = -0.1, the same height
        // as the top of the 1-high surface at -0.6; layer 4 is the engine's built-in Water layer.
        water.Box(4000, 100, 4000, true);
        water.Add<Water>();
        Obj("SeaSurface", layer: 4).At(0, -0.6f, 0).Box(4000, 1, 4000);
        // At -30 the floor lies inside the swim trigger, whose bottom is at -50.1 - 50 = -100.1.
        GameObject seaFloor = Obj("SeaFloor").At(0, -30, 0);
        seaFloor.Box(4000, 1, 4000);
        seaFloor.Add<DestroyObjects>();
        Obj("SkyManager", tag: "SkyManager").Add<SkyManager>();

        // The UI: children 1 to 3 (buttons, stats, quick bar) are the ones sleep, the boat and the binocular hide.
        GameObject ui = Obj("UI", tag: "UI");
        ui.Add<CanvasScaler>();
        // ImageEffect must stay the UI's child 0 so that Buttons, Stats and ItemPanel keep indexes
        // 1, 2 and 3; any other child of ui made before ItemPanel would shift them.
        GameObject effect = Obj("ImageEffect", ui.transform);
        effect.Add<Image>();
        effect.Add<Animator>();
        Transform buttons = Obj("Buttons", ui.transform).transform;
        // These ten buttons come before the tool buttons, so they take the first places under
        // Buttons.
        foreach (string b in new[] { "BinocularButton", "InventoryButton", "CraftButton", "PauseButton", "QuestButton", "CasesButton", "ShopButton", "StoreButton", "TutorialButton", "SleepButton" })
            Button(buttons, b);
        // Binocular starts hidden; Inventory later receives this same object as binocularButton.
        buttons.Find("BinocularButton").gameObject.SetActive(false);
        GameObject hookButton = ToolButton(buttons, "HookButton");
        hookButton.Add<HookHandler>();
        // Power becomes the hook button's child 1, after Icon, and starts at zero fill; Hook
        // receives it as powerImage.
        Image power = Picture(hookButton.transform, "Power");
        power.fillAmount = 0;
        GameObject hammerButton = ToolButton(buttons, "HammerButton"), crowbarButton = ToolButton(buttons, "CrowbarButton"),
            axeButton = ToolButton(buttons, "AxeButton"), spearButton = ToolButton(buttons, "SpearButton"), rifleButton = ToolButton(buttons, "RifleButton"),
            tvButton = ToolButton(buttons, "TvButton"), knifeButton = ToolButton(buttons, "KnifeButton"), rotateButton = ToolButton(buttons, "RotateButton"),
            chestButton = ToolButton(buttons, "ChestButton"), fishButton = ToolButton(buttons, "FishButton");
        // GetChild(0) is the Icon that ToolButton made, so the knife icon also starts at zero
        // fill.
        knifeButton.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        Transform stats = Obj("Stats", ui.transform).transform;
        Image health = Picture(stats, "Health"), hungry = Picture(stats, "Hungry"), thirst = Picture(stats, "Thirst"), brain = Picture(stats, "Brain");
        Button(stats, "AddHealthButton");
        // The quick bar holds 6 slots and the backpack 20; Inventory receives both panels through
        // Set as itemPanel and slotsPanel.
        Transform bar = Slots(ui.transform, "ItemPanel", 6);
        GameObject inventoryPanel = Obj("InventoryPanel", ui.transform, active: false);
        Transform backpack = Slots(inventoryPanel.transform, "Slots", 20);

        // Unlike the inventory and pause panels, CraftsPanel is created active; Crafting receives
        // its Components, Tools and Upgrades children and its LockPanel.
        GameObject craftsPanel = Obj("CraftsPanel", ui.transform);
        Transform components = Obj("Components", craftsPanel.transform).transform, tools = Obj("Tools", craftsPanel.transform).transform,
            upgrades = Obj("Upgrades", craftsPanel.transform).transform;
        GameObject lockPanel = Obj("LockPanel", craftsPanel.transform);

        GameObject pausePanel = Obj("PausePanel", ui.transform, active: false);
        // GameMenu takes this toggle as hookAutoToggle and PlayerStats the slider as
        // sensetiveSlider.
        Toggle toggle = Obj("HookAutoToggle", pausePanel.transform).Add<Toggle>();
        Slider slider = Obj("SensetiveSlider", pausePanel.transform).Add<Slider>();
        GameObject hookLevel = Obj("HookLevel", pausePanel.transform);
        Transform messages = Obj("Messages", ui.transform).transform;

        GameObject dialogue = Obj("DialogueManager", ui.transform);
        Animator dialogueAnimator = dialogue.Add<Animator>();
        Text nameText = Label(dialogue.transform, "NameText"), dialogueText = Label(dialogue.transform, "DialogueText");
        Button(dialogue.transform, "ContinueButton", "OK");
        dialogue.Add<DialogueManager>(d => { d.nameText = nameText; d.dialogueText = dialogueText; d.animator = dialogueAnimator; });
        // Range(0, 24) yields the 24 sentences Quest0 to Quest23 under the dialogue name Quests.
        buttons.Find("QuestButton").gameObject.Add<DialogueTrigger>(t => t.dialogue = new Dialogue
        {
            name = "Quests",
            sentences = Enumerable.Range(0, 24).Select(i => "Quest" + i).ToArray()
        });

        GameObject tutPanel = Obj("TutorialPanel", ui.transform, active: false);
        Text description = Label(tutPanel.transform, "Description");
        // Nine inactive steps, Step0 to Step8, which Tutorial receives as images in that order.
        GameObject[] tutImages = Enumerable.Range(0, 9).Select(i => Obj("Step" + i, tutPanel.transform, active: false)).ToArray();
        Button(tutPanel.transform, "NextButton", "OK");
        Obj("Tutorial", ui.transform).Add<Tutorial>(t => { t.tutPanel = tutPanel; t.descriptionText = description; t.images = tutImages; });

        GameObject casesPanel = Obj("CasesPanel", ui.transform, active: false);
        GameObject roll = Obj("Roll", casesPanel.transform);
        roll.Add<Roll>();
        roll.Add<HorizontalLayoutGroup>();
        GameObject line = Obj("LineChecker", casesPanel.transform).At(2000, -100, 0);
        GameObject drop = Obj("DropPanel", ui.transform, active: false);

        GameObject shop = Obj("Shop", ui.transform, active: false);
        GameObject goPanel = Obj("GameOver", ui.transform);
        goPanel.Add<Animator>();
        Text lived = Label(goPanel.transform, "LiveOnCraft");
        // All four splats, Splat0 to Splat3, start with their Image disabled.
        GameObject blood = Obj("BloodSplat", ui.transform, "BloodSplat");
        for (int i = 0; i < 4; i++) Picture(blood.transform, "Splat" + i).enabled = false;
        GameObject barrel = Obj("BarrelPanel", ui.transform);
        Button(barrel.transform, "NoButton");
        Button(barrel.transform, "YesButton");
        // GeneratorButton sits inside a Switch object rather than directly under UI and carries an
        // EventTrigger; Inventory and ItemAbserb both receive it.
        GameObject generatorButton = Obj("GeneratorButton", Obj("Switch", ui.transform, "Switch").transform);
        generatorButton.Add<Image>();
        generatorButton.Add<UnityEngine.EventSystems.EventTrigger>();
        GameObject mask = Obj("BinocularMask", ui.transform, active: false);

        // The player: child 0 holds the camera with the hands, child 1 the pickup trigger.
        GameObject player = Obj("Player", tag: "Player", layer: 11).At(1, 1, 1);
        player.Box(0.6f, 1.8f, 0.6f);
        // Pivot is made before ItemAbserb so the two take child indexes 0 and 1 of the player.
        Transform pivot = Obj("Pivot", player.transform).At(0, 0.7f, 0).transform;
        GameObject cam = Obj("MainCamera", pivot, "MainCamera");
        // fieldOfView is the vertical view angle in degrees.
        cam.Add<Camera>(c => c.fieldOfView = 65);
        cam.Add<CameraShake>();
        GameObject absorb = Obj("ItemAbserb", player.transform, "ItemAbserb");
        absorb.Box(1.5f, 2f, 1.5f, true);
        Transform hand = Obj("Hand", cam.transform, "Hand").transform;
        // Sixteen clips on the Hand's Animation; the AnimationManager sets below are built from
        // exactly these names.
        Animation handAnimation = hand.gameObject.Clips("Idle", "Hammer", "Swim", "Spear", "Fishing", "GetFish", "Fish", "TakeItem", "GetWater",
            "Torch", "Boat", "Knife", "PistolTake", "Shoot", "HookDrop", "HookHide");
        // Fourteen hand items; the paddles and knives come as left and right pairs that Inventory
        // receives one by one.
        GameObject hammer = Hand(hand, "Hammer"), crowbar = Hand(hand, "Crowbar"), axe = Hand(hand, "Axe"), spear = Hand(hand, "Spear"),
            spearBoo = Hand(hand, "SpearBoo"), glass = Hand(hand, "Glass"), fish = Hand(hand, "Fish"), rod = Hand(hand, "FishingRod"),
            torch = Hand(hand, "Torch"), rifle = Hand(hand, "Rifle"), boatL = Hand(hand, "PaddleL"), boatR = Hand(hand, "PaddleR"),
            knifeL = Hand(hand, "KnifeL"), knifeR = Hand(hand, "KnifeR");
        rod.Add<LineRenderer>();
        // RodPoint is created as a child of the rod inside the setup, so it follows the rod.
        rod.Add<FishingRod>(f => { f.floatPrefab = Prefabs.bobber; f.rodPoint = Obj("RodPoint", rod.transform).transform; f.fishButton = fishButton; });
        torch.Add<Torch>();
        GameObject flash = Obj("Flash", rifle.transform, active: false);
        // sparks, attackRange and blood go through Set with their names instead of assignment; the
        // Sparks object is made at the scene root, not under the rifle.
        rifle.Add<Rifle>(r => { r.flash = flash; Set(r, "sparks", Obj("Sparks")); Set(r, "attackRange", 100f); Set(r, "blood", Prefabs.blood); });
        GameObject hookPoint = Obj("HookPoint", cam.transform).At(0, -0.2f, 0.5f);
        hookPoint.Add<LineRenderer>();
        // The Hook component is kept so that Inventory can be given it as hookController.
        Hook hook = hookPoint.Add<Hook>(h => { h.hookPrefab = Prefabs.hook; h.hookDevil = Prefabs.devilHook; h.powerImage = power; h.hookButton = hookButton; });

        // cameraTransform is the camera, not Pivot: MouseLook turns the player on its own and sets
        // only this transform's local pitch, clamped to plus or minus maximumX, 90 by default.
        player.Add<FirstPersonController>(f => f.cameraTransform = cam.transform);
        player.Add<HoistTrigger>();
        player.Add<AnimationManager>(a =>
        {
            // Each set wraps an AnimationClip of length 1 named like one of the Hand's clips.
            AnimationManager.AnimationSet Clip(string clip) { return new AnimationManager.AnimationSet { animation = new AnimationClip(clip, 1f) }; }
            a.idleAnimation = Clip("Idle"); a.hammerAnimation = Clip("Hammer"); a.swimmAnimation = Clip("Swim"); a.spearAnimation = Clip("Spear");
            a.fishingAnimation = Clip("Fishing"); a.getfishAnimation = Clip("GetFish"); a.fishAnimation = Clip("Fish"); a.takeitemAnimation = Clip("TakeItem");
            a.getwaterAnimation = Clip("GetWater"); a.torchAnimation = Clip("Torch"); a.boatAnimation = Clip("Boat"); a.knifeAnimation = Clip("Knife");
            a.pistolTakeAnimation = Clip("PistolTake"); a.shootingAnimation = Clip("Shoot"); a.hookdropAnimation = Clip("HookDrop"); a.hookhideAnimation = Clip("HookHide");
        });
        // The mask (1 << 9) | (1 << 4) is 512 + 16 = 528, selecting layer 9, the layer
        // PreviewObject checks for placed pieces, and water layer 4.
        player.Add<Building>(b => { b.buildingElements = Prefabs.pieces; b.buildEffect = Prefabs.buildEffect; b.rotateButton = rotateButton; b.layer = (1 << 9) | (1 << 4); });
        player.Add<PlayerStats>(p =>
        {
            p.healthImage = health; p.hungryImage = hungry; p.thirstImage = thirst; p.brainImage = brain;
            p.liveOnCraft = lived; p.goPanel = goPanel; p.sensetiveSlider = slider;
        });
        player.Add<AnimalCraft>(a =>
        {
            // AnimalCraft's knife button, both knife hands and the camera as raycast all go in
            // through Set with their names.
            Set(a, "buttonKnife", knifeButton); Set(a, "leftKnife", knifeL); Set(a, "rightKnife", knifeR); Set(a, "raycast", cam.transform);
        });
        absorb.Add<ItemAbserb>(i =>
        {
            i.barrelPanel = barrel; i.craftsPanel = craftsPanel; i.tvButton = tvButton; i.cutAnimalButton = knifeButton;
            i.generatorButton = generatorButton; i.chestButton = chestButton;
        });

        // AdmobAds and DragHandler find this object with GameObject.Find by the name
        // GameController and read Crafting and Inventory from it, so that name and both components
        // must stay.
        GameObject controller = Obj("GameController", tag: "GameController");
        controller.Sound();
        controller.Add<Inventory>(inv =>
        {
            inv.inventoryPanel = inventoryPanel; inv.buttonsPanel = buttons.gameObject; inv.statsPanel = stats.gameObject; inv.craftsPanel = craftsPanel;
            Set(inv, "itemPanel", bar); Set(inv, "slotsPanel", backpack);
            inv.hookButton = hookButton; inv.hammerButton = hammerButton; inv.crowbarButton = crowbarButton; inv.axeButton = axeButton;
            inv.spearButton = spearButton; inv.rifleButton = rifleButton; inv.tvButton = tvButton; inv.knifeButton = knifeButton;
            inv.generatorButton = generatorButton; inv.binocularButton = buttons.Find("BinocularButton").gameObject;
            inv.hammerObject = hammer; inv.crowbarObject = crowbar; inv.axeObject = axe; inv.spearObject = spear; inv.spearBooObject = spearBoo;
            inv.glassObject = glass; inv.fishObject = fish; inv.fishRodObject = rod; inv.torchObject = torch; inv.rifleObject = rifle;
            inv.boat_lObject = boatL; inv.boat_rObject = boatR; inv.knife_lObject = knifeL; inv.knife_rObject = knifeR;
            inv.spearDefault = new Sprite("Spear"); inv.spearHalloween = new Sprite("SpearHalloween");
            inv.hookDefault = new Sprite("Hook"); inv.hookHalloween = new Sprite("HookHalloween");
            inv.hookController = hook; inv.woodHit = Prefabs.woodHit; inv.woodSparks = Prefabs.woodSparks; inv.blood = Prefabs.blood;
            inv.itemsPrefabs = Prefabs.items;
        });
        controller.Add<Crafting>(c =>
        {
            c.componentsPanel = components; c.toolsPanel = tools; c.upgradesPanel = upgrades;
            c.itemPanelPrefab = Prefabs.itemPanel; c.resourcesPrefab = Prefabs.resource; c.lockPanel = lockPanel;
            c.leavesSprite = new Sprite("Leaves"); c.ropesSprite = new Sprite("Ropes"); c.scrapSprite = new Sprite("Scrap"); c.woodSprite = new Sprite("Wood");
            c.legSprite = new Sprite("Log"); c.palmSprite = new Sprite("Palm"); c.antennSprite = new Sprite("Antenna"); c.skinSprite = new Sprite("Skin");
            c.crafts = Prefabs.crafts;
        });
        controller.Add<SaveManager>();
        controller.Add<MessageArray>(m => { m.messagePrefab = Prefabs.message.GetComponent<MessageBlock>(); m.messagePanel = messages; });
        // PlayingSound matches clips by name, so a name outside these five plays nothing;
        // AudiosManager.Awake also reads an AudioSource from this object.
        controller.Add<AudiosManager>(a => a.clips = new[] { "Eat", "Drink", "Write", "Hammer", "RifleShoot" }.Select(n => new AudioClip(n, 1f)).ToArray());
        controller.Add<AdmobAds>();
        controller.Add<Cases>(c =>
        {
            c.casesPanel = casesPanel; c.buttonsPanel = buttons.gameObject; c.dropPanel = drop; c.rollPanel = roll; c.lineChecker = line;
            c.roll = new AudioClip("Roll", 1f); c.drop = new AudioClip("Drop", 1f); c.casesUI = Prefabs.caseItems;
        });
        // The video button and both labels are made as children of the HookLevel object in the
        // pause panel.
        controller.Add<HookLevel>(h => { h.videoButton = Button(hookLevel.transform, "VideoButton"); h.levelText = Label(hookLevel.transform, "Level"); h.infoText = Label(hookLevel.transform, "Info"); });
        controller.Add<IAPManager>(s =>
        {
            s.bandageName = Label(shop.transform, "Bandage"); s.leavesName = Label(shop.transform, "Leaves"); s.ropeName = Label(shop.transform, "Rope");
            s.scrapName = Label(shop.transform, "Scrap"); s.logName = Label(shop.transform, "Log"); s.woodName = Label(shop.transform, "Wood");
            s.gmName = Label(shop.transform, "GodMode"); s.NC_PRODUCTS = new[] { "godmod" }; s.C_PRODUCTS = new[] { "resources" };
        });
        controller.Add<Binocular>(b => b.binocularMask = mask);
        controller.Add<FloatItemSpawner>(f => f.items = Prefabs.floatItems);
        // The setup also creates the pause panel's ContinueButton, MainMenuButton and
        // QualityButton and the header and tab labels it receives.
        GameMenu menu = ui.Add<GameMenu>(g =>
        {
            g.imageEffect = effect; g.pausePanel = pausePanel; g.buttonsPanel = buttons.gameObject; g.hookAutoToggle = toggle;
            g.inventoryHeader = Label(inventoryPanel.transform, "Header"); g.continueButton = Button(pausePanel.transform, "ContinueButton").Caption();
            g.mainmenuButton = Button(pausePanel.transform, "MainMenuButton").Caption();
            g.scoresButton = Button(pausePanel.transform, "QualityButton").Caption();
            g.sensetivity = Label(pausePanel.transform, "Sensitivity"); g.craftsHeader = Label(craftsPanel.transform, "Header");
            g.detailsButton = Label(craftsPanel.transform, "DetailsTab"); g.toolsButton = Label(craftsPanel.transform, "ToolsTab");
            g.raftupButton = Label(craftsPanel.transform, "RaftTab"); g.hookHeader = Label(hookLevel.transform, "Header");
            g.autoHookText = Label(toggle.transform, "Label");
        });
        // Added after Add returns, so menu is already assigned; the toggle's new value is dropped
        // and OnValueChanged is called without it.
        toggle.onValueChanged.AddListener(on => menu.OnValueChanged());

        // The world: the shark, the raft's bell and totem, the island with its animals and palms.
        Object.Instantiate(Prefabs.shark, new Vector3(20, -2, 20), Quaternion.identity).name = "Shark";
        GameObject bell = Obj("SharkBell").At(3, 0.5f, -1);
        bell.Sound("Bell");
        Obj("Bell", bell.transform).Clips("Bell");
        bell.Add<SharkBell>();
        GameObject totem = Obj("Totem").At(-1, 0.5f, 3);
        totem.Box(1, 1, 1, true);
        totem.Add<Totem>();
        // The MeshRenderer is on QuestSpot, while the trigger box, sound and QuestsController are
        // on its Trigger child.
        GameObject spot = Obj("QuestSpot").At(3, 0.1f, 3);
        spot.Add<MeshRenderer>();
        GameObject spotTrigger = Obj("Trigger", spot.transform);
        spotTrigger.Box(1, 1, 1, true);
        spotTrigger.Sound("Quest");
        spotTrigger.Add<QuestsController>();

        GameObject island = Obj("Island", tag: "Island").At(150, 0, 150);
        // A 60 by 1 box centered 0.5 down has its top at y 0, and at (150, 0, 150) it spans x and
        // z 120 to 180, which holds the bear, boar and palms below.
        island.Box(60, 1, 60).center = new Vector3(0, -0.5f, 0);
        GameObject islandPortal = Obj("IslandPortal", island.transform, active: false).At(-20, 0.5f, -20);
        islandPortal.Box(1, 2, 1, true);
        islandPortal.Add<Portal>(p => p.islandPortal = true);
        // GenerateAnimals indexes with animalType - 1, so 1 picks the bear and 2 the boar; its
        // default spawnRadius of 10 keeps spawns within the island's 30 half-width.
        island.Add<AnimalGenerator>(a => a.animalPrefabs = new[] { Prefabs.bear, Prefabs.boar });
        Object.Instantiate(Prefabs.bear, new Vector3(160, 0, 160), Quaternion.identity).name = "Bear";
        Object.Instantiate(Prefabs.boar, new Vector3(140, 0, 160), Quaternion.identity).name = "Boar";
        Object.Instantiate(Prefabs.palm, new Vector3(145, 0, 140), Quaternion.identity).name = "Palm";
        Object.Instantiate(Prefabs.palm, new Vector3(155, 0, 140), Quaternion.identity).name = "Palm";
    }
}
