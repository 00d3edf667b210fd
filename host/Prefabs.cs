// The build's prefabs, made in code: blank placeholders for the art, with the components, children
// and references that the game's scripts use. Those the scripts load by path are registered under
// their Resources paths.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Build;

static class Prefabs
{
    /// <summary>Inventory.itemsPrefabs: each item is named after the ProtectedPrefs key of its count.</summary>
    public static GameObject[] items;
    public static List<buildingObjects> pieces;
    public static GameObject[] floatItems;
    public static GameObject shark, bear, boar, palm, message, itemPanel, resource, blood, buildEffect;
    public static Transform hook, devilHook, bobber, woodHit, woodSparks;
    public static GameObject[] caseItems;
    public static List<Crafting.CraftItem> crafts = Crafts();

    // Item ids as Inventory, the stations and the crafts use them; building pieces take their piece's name.
    static readonly string[] itemKeys =
    {
        "Hook", "Hammer", "Axe", "Wood", "BigWood", "Leaves", "PalmBob", "Metal", "Potato", "Ropes", "WaterBob", "Spear", "FishRog",
        null, null, null, null, null, null, null, null, null, null, null,
        "Coconut", "WaterSea", "WaterClear", "FishCatched", "Fish", "PotatoCooked", "SharkMeat", "SharkCooked", "Torch",
        null, null, null, null, null, null, null, null, null,
        "SpearBoo", null, "DevilHook", "Knife", null, null, null, null, null,
        "Core", null, "Meal", null, "Bread", null, null, null, null, null, "Bullets", "Crowbar", "Rifle",
        null, null, null, null, null, null, null, null,
        "AnimalMeat", "AnimalMeatCooked", "AnimalSkin", "Bandage", null, null, null, null, "Antenna", "Binocular"
    };

    // Inventory.ItemPanelSelect's table from item id to building piece index.
    static readonly int[] pieceItems = { 13, 14, 15, 17, 19, 21, 20, 16, 23, 22, 18, 33, 34, 35, 36, 37, 38, 39, 40, 41, 43, 46, 47, 48, 49, 50 };

    // Building pieces by index: 0 is the floor, 24 a lamp; the quests build 10, 12 and 25.
    static readonly string[] pieceNames =
    {
        "Floor", "Column", "Wall", "Ladder", "Roof", "Cooking", "WaterFilter", "Stairs", "Bed", "FishTrap", "Sawmill", "Stove", "Mill",
        "Cannon", "Hoist", "Defense", "PalmStand", "Generator", "Pier", "Portal", "Chest", "Table", "Chair", "Flag", "Lamp", "Boat"
    };

    static readonly Dictionary<int, string> itemTags = new Dictionary<int, string>
    {
        { 4, "SawOb" }, { 6, "MillOb" }, { 8, "PotatoOb" }, { 25, "WaterOb" }, { 27, "FishOb" }, { 30, "SharkOb" }, { 53, "StoveOb" }, { 72, "MeatOb" }
    };

    public static void Make()
    {
        using (Engine.Assets())
        {
            items = new GameObject[itemKeys.Length];
            for (int id = 0; id < items.Length; id++)
            {
                int piece = System.Array.IndexOf(pieceItems, id);
                string key = itemKeys[id] ?? (piece >= 0 ? pieceNames[piece] : "Item" + id);
                items[id] = Item(id, key, itemTags.TryGetValue(id, out string tag) ? tag : "Untagged");
            }
            blood = Obj("Blood");
            buildEffect = Obj("BuildEffect");
            woodHit = Obj("WoodHit").transform;
            woodSparks = Obj("WoodSparks").transform;
            message = Obj("Message");
            Text messageText = message.Add<Text>();
            message.Add<MessageBlock>(m => m._text = messageText);
            hook = Hook("Hook");
            devilHook = Hook("DevilHook");
            GameObject b = Obj("Bobber", layer: 13);
            b.Box(0.1f, 0.1f, 0.1f);
            b.Add<Rigidbody>(r => r.drag = 2f);
            b.Add<Float>();
            bobber = b.transform;
            CraftPanels();
            Pieces();
            Sea();
            Island();
            Cases();
        }
    }

    static GameObject Item(int id, string key, string tag)
    {
        GameObject go = Obj(key, tag: tag);
        go.Add<Image>(i => i.sprite = new Sprite(key));
        go.Add<DragHandler>(d => d.itemID = id);
        Label(go.transform, "Count");
        return go;
    }

    static Transform Hook(string name)
    {
        GameObject go = Obj(name, layer: 13);
        go.Box(0.3f, 0.3f, 0.3f);
        go.Add<Rigidbody>(r => r.drag = 1f);
        go.Add<Float>(f => f.itHook = true);
        return go.transform;
    }

    static void CraftPanels()
    {
        itemPanel = Obj("ItemPanel");
        Picture(itemPanel.transform, "Icon");
        Label(itemPanel.transform, "Name");
        Obj("Costs", itemPanel.transform);
        Obj("CraftButton", itemPanel.transform).Add<EventTrigger>();
        GameObject video = Button(itemPanel.transform, "VideoBtn");
        video.Add<EventTrigger>();
        resource = Obj("Resource");
        resource.Add<Image>();
        Obj("Count", resource.transform).Add<Text>().gameObject.Add<ResourceUpdate>();
    }

    static readonly string[] stations = { "Cooking", "WaterFilter", "Mill", "Stove", "FishTrap", "Hoist", "Cannon", "Bed", "Sawmill", "Boat", "Pier" };

    /// <summary>A raft piece: layer 9, child 0 its model; a station's child 1 holds the prompt
    /// button that ItemAbserb shows near it. A piece stands on its pivot; a flat one (floor, roof)
    /// has its top there, so what is built on it and the hoist's platform rest on that top.</summary>
    static GameObject Piece(string name, string tag, float x, float y, float z)
    {
        GameObject go = Obj(name, tag: tag, layer: 9);
        go.Box(x, y, z).center = new Vector3(0, y < 1 ? -y / 2 : y / 2, 0);
        go.Add<Rigidbody>(r => r.isKinematic = true);
        go.Add<FoundationHP>();
        // Taking a piece down with the crowbar refunds what its craft cost.
        Crafting.CraftItem craft = crafts.FirstOrDefault(c => c.prefsTag == name);
        go.Add<DestroyCraft>(d =>
        {
            d.enabled = false;
            if (craft == null) return;
            d.leaves = craft.leavesCount; d.scrap = craft.scrapCount; d.log = craft.legCount; d.ropes = craft.ropesCount; d.wood = craft.woodCount;
        });
        Obj("Model", go.transform);
        if (stations.Contains(name)) Button(Obj("Canvas", go.transform).transform, "Button", name, false);
        Resources.Register("Prefabs/" + name, go);
        GameObject menu = Obj("menu" + name, layer: 9);
        menu.Box(x, y, z);
        Resources.Register("Prefabs/Menu/menu" + name, menu);
        return go;
    }

    /// <summary>A station's panel (child 2), holding its slot and its progress bar.</summary>
    static Transform Panel(GameObject station, string slot, out Image progress)
    {
        Transform panel = Obj("Panel", station.transform, active: false).transform;
        Obj(slot, panel).Add<Image>().gameObject.Add<Slot>();
        progress = Picture(panel, "Progress");
        progress.fillAmount = 0;
        return panel.Find(slot);
    }

    static GameObject Model(GameObject station, string name, bool active = false)
    {
        return Obj(name, station.transform.GetChild(0), active: active);
    }

    static void Pieces()
    {
        pieces = new List<buildingObjects>();
        for (int i = 0; i < pieceNames.Length; i++)
        {
            string name = pieceNames[i];
            bool flat = name == "Floor" || name == "Roof";
            GameObject prefab = Piece(name, name == "Roof" ? "Roof" : flat ? "Foundation" : name, flat ? 2 : 1, flat ? 0.2f : 1, flat ? 2 : 1);
            GameObject preview = Obj(name + "Preview");
            BoxCollider box = prefab.GetComponent<BoxCollider>();
            preview.Box(box.size.x, box.size.y, box.size.z, true).center = box.center;
            preview.Add<PreviewObject>();
            ObjectSorts sort = i == 0 || i == 4 ? ObjectSorts.foundation : i == 1 ? ObjectSorts.column : i == 2 ? ObjectSorts.wall
                : i == 3 || i == 7 ? ObjectSorts.ladder : ObjectSorts.decoration;
            pieces.Add(new buildingObjects { name = name, prefab = prefab, preview = preview, sort = sort });
        }
        Image progress;

        GameObject cooking = Resources.Load("Prefabs/Cooking") as GameObject;
        Transform cookSlot = Panel(cooking, "cookSlot", out progress);
        cooking.Add<Cooking>(c =>
        {
            c.fireFx = Model(cooking, "Fire"); c.fish = Model(cooking, "Fish"); c.potato = Model(cooking, "Potato");
            c.shark = Model(cooking, "Shark"); c.meat = Model(cooking, "Meat"); c.cookSlot = cookSlot; c.progressUi = progress;
            c.fishSlot = items[27]; c.cookedFish = items[28]; c.potatoSlot = items[8]; c.cookedPotato = items[29];
            c.sharkSlot = items[30]; c.cookedShark = items[31]; c.meatSlot = items[72]; c.cookedMeat = items[73];
        });

        GameObject filter = Resources.Load("Prefabs/WaterFilter") as GameObject;
        Transform waterSlot = Panel(filter, "WaterSlot", out progress);
        filter.Add<WaterFilter>(w =>
        {
            w.bob = Model(filter, "Bob"); w.fireFx = Model(filter, "Fire"); w.waterSlot = waterSlot; w.progressUi = progress;
            w.seaWater = items[25]; w.cleanWater = items[26];
        });

        GameObject mill = Resources.Load("Prefabs/Mill") as GameObject;
        Transform millSlot = Panel(mill, "millSlot", out progress);
        mill.Add<Mill>(m => { m.millSlot = millSlot; m.progressUi = progress; m.bobs = items[6]; m.Meal = items[53]; });

        GameObject stove = Resources.Load("Prefabs/Stove") as GameObject;
        Transform stoveSlot = Panel(stove, "StoveSlot", out progress);
        stove.Add<Stove>(s => { s.Stoveslot = stoveSlot; s.progressUi = progress; s.fireFx = Model(stove, "Fire"); s.meal = items[53]; s.Bread = items[55]; });

        GameObject sawmill = Resources.Load("Prefabs/Sawmill") as GameObject;
        sawmill.transform.GetChild(0).gameObject.Clips("Saw");
        Transform logSlot = Panel(sawmill, "LogSlot", out progress);
        sawmill.Add<Sawmill>(s =>
        {
            s.log = Model(sawmill, "Log"); s.desks = Model(sawmill, "Desks"); s.logSlot = logSlot; s.progressUi = progress;
            s.logSlotUI = items[4]; s.deskUI = items[3];
        });

        GameObject trap = Resources.Load("Prefabs/FishTrap") as GameObject;
        Transform trapPanel = Obj("Panel", trap.transform, active: false).transform;
        GameObject pick = Button(trapPanel, "PickButton", "", false);
        trap.Add<FishTrap>(f =>
        {
            f.fish = Model(trap, "Fish"); f.buttonObject = pick; f.progressUi = Picture(trapPanel, "Progress");
            f.getButton = pick.Caption(); f.nameTrap = Label(trapPanel, "Name"); f.foundationHealth = trap.GetComponent<FoundationHP>();
        });

        GameObject cannon = Resources.Load("Prefabs/Cannon") as GameObject;
        cannon.tag = "Gun";
        cannon.Sound("Shot");
        GameObject core = Obj("Core");
        core.Box(0.3f, 0.3f, 0.3f);
        core.Add<Rigidbody>();
        Transform gun = Model(cannon, "Gun", true).transform;
        cannon.Add<Cannon>(c =>
        {
            c.corePrefab = core; c.GunPosition = gun; c.spawnCore = Obj("Muzzle", gun).At(0, 0.5f, 1).transform;
            c.progressUi = Picture(Obj("Panel", cannon.transform, active: false).transform, "Progress");
        });

        // The hoist's base stands on a floor; its platform goes up to the stop above and down to the floor's
        // top. The platform's ray point is just above it, so that its rays start outside the floor below
        // and inside the stop above; a call from the stop's floor sends the platform to the stop's height.
        GameObject hoist = Resources.Load("Prefabs/Hoist") as GameObject;
        hoist.GetComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        hoist.GetComponent<BoxCollider>().center = new Vector3(0, 0.1f, 0);
        hoist.Clips("HoistMove");
        AudioSource hoistSound = hoist.Sound("Hoist");
        GameObject platform = Obj("Platform", hoist.transform);
        platform.Add<Rigidbody>(r => r.isKinematic = true);
        Transform ray = Obj("Raycast", platform.transform).At(0.8f, 0.05f, 0).transform;
        Obj("UpperStop", hoist.transform, "HoistTrigger", 9).At(0.8f, 2.7f, 0).Box(0.2f, 0.2f, 0.2f);
        GameObject call = Obj("HoistCall", hoist.transform, "HoistCall").At(0, 2.7f, 0);
        call.Box(0.5f, 0.5f, 0.5f, true);
        call.Add<HoistCall>(h => { h.raycast = Obj("Raycast", call.transform).transform; h.callButton = Button(call.transform, "CallButton", "", false); });
        call.GetComponent<HoistCall>().enabled = false;
        Transform arrows = hoist.transform.GetChild(1).GetChild(0);
        hoist.Add<Hoist>(h =>
        {
            h.platform = platform.GetComponent<Rigidbody>(); h.upButton = Button(arrows, "Up"); h.downButton = Button(arrows, "Down");
            h.raycast = ray; h.hoistSound = hoistSound;
        });

        GameObject defense = Resources.Load("Prefabs/Defense") as GameObject;
        defense.GetComponent<BoxCollider>().isTrigger = true;
        defense.Add<Defense>(d => d.animationComponent = defense.Clips("Spikes"));

        (Resources.Load("Prefabs/PalmStand") as GameObject).Add<PalmSpawner>();

        GameObject generator = Resources.Load("Prefabs/Generator") as GameObject;
        GameObject trigger = Obj("Trigger", generator.transform, "GeneratorTrigger");
        trigger.Box(3, 2, 3, true);
        trigger.Clips("Rotate", "Switcher");
        trigger.Sound("Engine");
        trigger.Add<Generator>();

        GameObject pier = Resources.Load("Prefabs/Pier") as GameObject;
        pier.Add<Pier>(p => p.placeBoat = Obj("BoatPlace", pier.transform).At(0, 0, 3).transform);

        GameObject portal = Resources.Load("Prefabs/Portal") as GameObject;
        portal.tag = "PortalRaft";
        portal.GetComponent<BoxCollider>().isTrigger = true;
        portal.Add<Portal>();

        // A lamp's child 0 is its light, which the generator switches.
        (Resources.Load("Prefabs/Lamp") as GameObject).tag = "Light";

        GameObject bed = Resources.Load("Prefabs/Bed") as GameObject;
        bed.Add<Sleeping>(s => s.sleepCamera = Obj("SleepCamera", bed.transform, active: false));

        GameObject boat = Resources.Load("Prefabs/Boat") as GameObject;
        boat.GetComponent<BoxCollider>().isTrigger = true;
        boat.Add<Boat>(s =>
        {
            s.pos = Obj("Seat", boat.transform).At(0, 0.6f, 0).transform;
            s.left = Button(boat.transform, "Left"); s.right = Button(boat.transform, "Right");
        });
    }

    static GameObject Floating(string name, string tag)
    {
        GameObject go = Obj(name, tag: tag, layer: 13);
        go.Box(0.6f, 0.3f, 0.6f);
        go.Add<Rigidbody>(r => r.mass = 20f);
        go.Add<Float>(f => f.speed = 0.5f);
        Resources.Register("FloatItems/" + name, go);
        return go;
    }

    static void Sea()
    {
        GameObject bomb = Floating("WaterBomb", "WaterBomb");
        bomb.GetComponent<Float>().itBomb = true;
        bomb.Add<WaterBomb>(w => w.explosion = Obj("Explosion"));
        GameObject wood = Floating("Wood", "Wood"), leaves = Floating("Leaves", "Leaves"), barrel = Floating("Barrel", "Box");
        floatItems = new[] { wood, leaves, Floating("BigWood", "BigWood"), barrel, Floating("Coconut", "Coconut"), wood, leaves, barrel, bomb };

        shark = Obj("Shark", tag: "Shark", layer: 12);
        shark.Box(1, 1, 3, true);
        shark.Clips("Idle", "Attack", "SharkDie");
        Obj("Head", shark.transform, layer: 12).At(0, 0, 1.5f).Box(0.8f, 0.8f, 0.8f, true).gameObject.Add<SharkHeadTrigger>();
        Obj("Body", shark.transform);
        GameObject wood2 = Obj("WoodParticle", shark.transform, active: false);
        shark.Add<SharkAI>(s => { s.sharkPrefab = shark; s.woodParticle = wood2; });
    }

    static GameObject Animal(string name, int kind, float health)
    {
        GameObject go = Obj(name, tag: "Enemy");
        go.Box(1, 1, 1.6f);
        go.Add<UnityEngine.AI.NavMeshAgent>();
        go.Clips("Walk", "Run", "Attack1", "Attack2", "Attack3", "GetHit", "Death");
        go.Sound();
        go.Add<AnimalAI>(a =>
        {
            Set(a, "animalClass", kind);
            Set(a, "animalHealth", health);
            a.attackSounds = new[] { new AudioClip(name + "Attack", 1f) };
            a.runSound = new AudioClip(name + "Run", 1f);
            a.deathSound = new AudioClip(name + "Death", 1f);
        });
        return go;
    }

    static void Island()
    {
        bear = Animal("Bear", 0, 150f);
        boar = Animal("Boar", 1, 80f);
        Set(bear.GetComponent<AnimalAI>(), "shakeEffect", true);
        palm = Obj("PalmTreeNew", tag: "Tree", layer: 18);
        palm.Box(0.6f, 4f, 0.6f).material.staticFriction = 0.55f;
        palm.GetComponent<BoxCollider>().center = new Vector3(0, 2, 0);
        palm.Add<PalmTree>();
        Resources.Register("Prefabs/PalmTreeNew", palm);
    }

    static void Cases()
    {
        string[] tags = { "Wood", "Leaves", "Ropes", "Metal", "BigWood", "PalmBob", "Ropes", "Bandage", "Bullets", "Coconut", "Antenna", "Torch", "Rifle" };
        int[] ids = { 3, 5, 9, 7, 4, 6, 9, 75, 61, 24, 80, 32, 63 };
        int[] counts = { 0, 0, 0, 0, 0, 0, 0, 1, 4, 0, 1, 1, 1 };
        caseItems = new GameObject[tags.Length];
        for (int i = 0; i < tags.Length; i++)
        {
            GameObject go = Obj("Case" + tags[i]);
            go.Add<Image>();
            go.Add<BoxCollider2D>(c => c.size = new Vector2(90, 100));
            Text count = Label(go.transform, "Count");
            int n = i;
            go.Add<CaseItem>(c => { c.prefsTag = tags[n]; c.id = ids[n]; c.count = counts[n]; c.isResource = counts[n] == 0; c.countText = count; });
            caseItems[i] = go;
        }
    }

    static Crafting.CraftItem Craft(string name, Crafting.CraftType type, int id, string tag, int leaves = 0, int ropes = 0, int scrap = 0, int wood = 0,
        int legs = 0, int palm = 0, int antenna = 0, int skin = 0)
    {
        return new Crafting.CraftItem
        {
            name = name, itemType = type, itemSprite = new Sprite(name), inventoryID = id, prefsTag = tag, leavesCount = leaves, ropesCount = ropes,
            scrapCount = scrap, woodCount = wood, legCount = legs, palmCount = palm, antennCount = antenna, skinCount = skin
        };
    }

    /// <summary>The crafts list: crafts[2] is the Hammer, which UnlockHammer crafts. The Tools panel's
    /// second and fourth panels (the devil hook and the bone spear) are the ones Crafting.Start hides.</summary>
    static List<Crafting.CraftItem> Crafts()
    {
        var T = Crafting.CraftType.TOOLS;
        var C = Crafting.CraftType.COMPONENTS;
        var U = Crafting.CraftType.UPGRADES;
        return new List<Crafting.CraftItem>
        {
            Craft("AXE", T, 2, "Axe", ropes: 1, scrap: 1, wood: 3),
            Craft("DEVILHOOK", T, 44, "DevilHook", ropes: 2, scrap: 5),
            Craft("HAMMER", C, 1, "Hammer", ropes: 1, scrap: 1, wood: 2),
            Craft("SPEAR", T, 11, "Spear", ropes: 1, scrap: 1, wood: 4),
            Craft("SPEARBOO", T, 42, "SpearBoo", ropes: 2, scrap: 3, wood: 4),
            Craft("ROPE", C, 9, "Ropes", leaves: 2),
            Craft("FISHROD", T, 12, "FishRog", ropes: 2, wood: 3),
            Craft("GLASS", T, 10, "WaterBob", scrap: 2),
            Craft("TORCH", T, 32, "Torch", leaves: 2, wood: 1),
            Craft("KNIFE", T, 45, "Knife", scrap: 2, wood: 1),
            Craft("CROWBAR", T, 62, "Crowbar", scrap: 3),
            Craft("RIFLE", T, 63, "Rifle", ropes: 2, scrap: 10, wood: 5),
            Craft("BULLETS", C, 61, "Bullets", scrap: 2),
            Craft("BINOCULAR", T, 81, "Binocular", ropes: 1, scrap: 3),
            Craft("BANDAGE", C, 75, "Bandage", leaves: 3, skin: 1),
            Craft("CORE", C, 51, "Core", scrap: 3),
            Craft("FLOOR", U, 13, "Floor", ropes: 1, wood: 4),
            Craft("COOKING", U, 21, "Cooking", scrap: 2, wood: 4),
            Craft("WATERFILTER", U, 20, "WaterFilter", leaves: 4, scrap: 3),
            Craft("BED", U, 23, "Bed", leaves: 10, wood: 6),
            Craft("FISHTRAP", U, 22, "FishTrap", ropes: 3, wood: 4),
            Craft("SAWMILL", U, 18, "Sawmill", scrap: 4, wood: 6),
            Craft("STOVE", U, 33, "Stove", scrap: 6, wood: 2),
            Craft("MILL", U, 34, "Mill", ropes: 2, wood: 6),
            Craft("CANNON", U, 35, "Cannon", scrap: 12, wood: 4),
            Craft("HOIST", U, 36, "Hoist", ropes: 4, scrap: 4, wood: 8),
            Craft("DEFENSE", U, 37, "Defense", scrap: 4, wood: 4),
            Craft("PALMSTAND", U, 38, "PalmStand", leaves: 6, wood: 4),
            Craft("GENERATOR", U, 39, "Generator", scrap: 15, antenna: 1),
            Craft("PIER", U, 40, "Pier", ropes: 4, wood: 10),
            Craft("PORTAL", U, 41, "Portal", scrap: 20, antenna: 2),
            Craft("LAMP", U, 49, "Lamp", ropes: 1, scrap: 2),
            Craft("BOAT", U, 50, "Boat", ropes: 4, scrap: 4, wood: 12),
        };
    }
}
