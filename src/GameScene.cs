/*
 * Register binds scene names to builder callbacks, and BuildGame creates every object of "game"
 * through the small helpers that precede it. Make is the base of all helpers, Panel tags objects
 * "Panel", and Box places an object and gives it a collider that is a trigger by default.
 * BuildGame fills ItemsSetup with one stats entry per ItemType plus the recipes, and keeps slot
 * and recipe templates under an inactive holder. It then builds the canvas, the HUD and
 * GameController's references, the player, and the loot, trees and props of the world. The fields
 * it sets are read by the scripts it adds and by Program's show output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The game's start: builds scene "game" in code with the objects and inspector values that the
/// scripts need (there are no Unity scene files here), and the empty scene "menu".
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Only registers builders. Nothing is built until a scene is loaded by name, as Program does
    /// with "game". The "menu" builder creates nothing.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("game", BuildGame);
        Engine.AddScene("menu", () => { });
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the child keeps its local defaults.
    /// Activity is applied last, after parenting and tagging, and a null tag leaves the tag unset.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every panel carries the "Panel" tag, which Program's show prints as a panel line.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        return Make(name, parent, active, "Panel");
    }

    static Image Img(string name, GameObject parent, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Image>();
    }

    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Make(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The new clip takes the object's name, so show's sound lines print that name.
    /// </summary>
    static AudioSource Sound(string name, GameObject parent = null, bool loop = false)
    {
        AudioSource a = Make(name, parent).AddComponent<AudioSource>();
        a.clip = new AudioClip { name = name };
        a.loop = loop;
        return a;
    }

    /// <summary>
    /// Sets the world position, then adds the collider. Only an explicit false makes a solid
    /// collider, as for the ground, trees and airplane.
    /// </summary>
    static Collider Box(GameObject go, Vector3 position, Vector3 size, bool trigger = true)
    {
        go.transform.position = position;
        Collider c = go.AddComponent<Collider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static CraftingIngredient[] Items(params (ItemType type, int count)[] items)
    {
        // Keeps the tuple order: (Wood, 3), (Stone, 2) becomes two ingredients.
        return Array.ConvertAll(items, i => new CraftingIngredient { type = i.type, count = i.count });
    }

    static CraftingRecipe Recipe(RecList list, ItemType result, params (ItemType, int)[] ingredients)
    {
        // needItems is an empty array rather than null. A recipe has no required items unless they
        // are set afterwards, as the arrow's are.
        return new CraftingRecipe { result = result, recList = list, ingredients = Items(ingredients), needItems = new ItemType[0] };
    }

    static FoodStats Food(float healing, float energy, float fulness)
    {
        return new FoodStats { healingAmount = healing, energyAmount = energy, fulnessAmount = fulness };
    }

    /// <summary>
    /// startCount copies the tuple counts and P gets one zero per item. Callers overwrite both
    /// where they need other values. With no items all three collections are empty, as for Fish and
    /// Treasure.
    /// </summary>
    static LootItem Loot(string name, ItemType type, Vector3 position, params (ItemType, int)[] items)
    {
        LootItem loot = Make(name).AddComponent<LootItem>();
        Box(loot.gameObject, position, Vector3.one);
        loot.type = type;
        loot.whatToLoot = new List<CraftingIngredient>(Items(items));
        loot.startCount = Array.ConvertAll(items, i => i.Item2);
        loot.P = new float[items.Length];
        return loot;
    }

    static TreeController Tree(string name, Vector3 position, int health, params (ItemType, int)[] items)
    {
        TreeController tree = Make(name).AddComponent<TreeController>();
        // Trees and rocks are solid 1x4x1 colliders. Their loot recipe has only ingredients, with
        // no result or list.
        Box(tree.gameObject, position, new Vector3(1, 4, 1), false);
        tree.treeHealthMax = health;
        tree.loot = new CraftingRecipe { ingredients = Items(items), needItems = new ItemType[0] };
        return tree;
    }

    /// <summary>
    /// Each bar's children are named after it, for example HealthBarBack, HealthBarFill and
    /// HealthBarText. pmax is 100 for every bar.
    /// </summary>
    static StatBar Bar(string name, GameObject parent, bool currentAndMax)
    {
        GameObject go = Make(name, parent);
        StatBar bar = go.AddComponent<StatBar>();
        bar.BarBack = Img(name + "Back", go).gameObject;
        bar.BarIndicator = Img(name + "Fill", go).gameObject;
        bar.textIndicator = Txt(name + "Text", go);
        bar.isCurrentAndMax = currentAndMax;
        bar.pmax = 100;
        return bar;
    }

    static ArmoryItemSprite Wear(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        ArmoryItemSprite slot = go.AddComponent<ArmoryItemSprite>();
        slot.SlotImage = go.AddComponent<Image>();
        return slot;
    }

    /// <summary>
    /// One helper serves every Inventory subclass. The layout group sits on the grid object, so
    /// Inventory parents new slot views directly under it.
    /// </summary>
    static T Grid<T>(string name, GameObject parent, GameObject itemPrefab) where T : Inventory
    {
        GameObject go = Make(name, parent);
        T inventory = go.AddComponent<T>();
        inventory.gridLayoutGroup = go.AddComponent<GridLayoutGroup>();
        inventory.itemPrefab = itemPrefab;
        return inventory;
    }

    static void BuildGame()
    {
        // Items, recipes and prefabs; the prefabs wait under an inactive holder.
        GameObject prefabs = Make("Prefabs", null, false);
        ItemsSetup setup = Make("ItemsSetup").AddComponent<ItemsSetup>();
        // One stats entry per enum value, in enum order.
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
        {
            // Only meat, fried meat and fish get food stats, and only the jacket gets clothes
            // stats. FriedMeat, for example, heals 10, adds 10 energy and adds 30 fulness. Every
            // other type gets plain ItemStats.
            ItemStats item = t == ItemType.Meat ? Food(5, 0, 10) : t == ItemType.FriedMeat ? Food(10, 10, 30) : t == ItemType.Fish ? Food(5, 0, 15)
                : t == ItemType.Jacket ? new ClothesStats { slot = Slot.body, AddHealth = 20, AddEnergy = 10, AddWarm = 20, WarmCoaf = 1.5f, BagSlotAdd = 4 }
                : new ItemStats();
            item.type = t;
            // Only FriedMeat gets a spaced display name. Sprites are named after the type, which
            // show's image lines print.
            item.itemName = t == ItemType.FriedMeat ? "Fried meat" : t.ToString();
            item.inventoryItemSprite = new Sprite { name = t.ToString() };
            // The range test follows the enum's declaration order: every type from Campfire
            // through well gets a prefab and counts as a build.
            if (t >= ItemType.Campfire && t <= ItemType.well)
            {
                item.prefab = Make(t.ToString(), prefabs);
                // Only the campfire prefab's collider is a trigger, so Campfire's enter and exit
                // handlers can fire. Other builds are solid.
                Box(item.prefab, Vector3.zero, new Vector3(2, 1, 2), t == ItemType.Campfire);
                // Mode 1 makes Creator snap the held object to the grid; it applies only to BFloor
                // through BRoofS.
                item.buildMode = t >= ItemType.BFloor && t <= ItemType.BRoofS ? 1 : 0;
                if (t == ItemType.Campfire)
                {
                    item.prefab.AddComponent<Campfire>();
                }
            }
            setup.items.Add(item);
        }
        setup.recipes = new[]
        {
            Recipe(RecList.Survival, ItemType.Campfire, (ItemType.Wood, 3), (ItemType.Stone, 2)),
            Recipe(RecList.Survival, ItemType.Bow, (ItemType.Stick, 2), (ItemType.Fiber, 3)),
            Recipe(RecList.Survival, ItemType.Arrow, (ItemType.Stick, 1), (ItemType.Stone, 1)),
            Recipe(RecList.Survival, ItemType.Jacket, (ItemType.Leather, 3), (ItemType.Fiber, 2)),
            Recipe(RecList.Building, ItemType.BFloor, (ItemType.Wood, 4)),
            Recipe(RecList.Building, ItemType.well, (ItemType.Stone, 5), (ItemType.Wood, 2)),
        };
        // Index 2 is the Arrow recipe, so arrows also need a Bow. This depends on the array order
        // above.
        setup.recipes[2].needItems = new[] { ItemType.Bow };

        // Slot template with an Image, an InventoryItem and a Count text. Inventory clones it once
        // per stack.
        GameObject slot = Make("Slot", prefabs);
        slot.AddComponent<Image>();
        slot.AddComponent<InventoryItem>();
        Txt("Count", slot);
        GameObject recipe = Make("Recipe", prefabs);
        recipe.AddComponent<Image>();
        RecipeItem recipeItem = recipe.AddComponent<RecipeItem>();
        recipeItem.button = recipe.AddComponent<Button>();
        recipeItem.text = Txt("Name", recipe);

        // The inventory and crafting window; open at the start, so that their Start runs before
        // GameController's closes them.
        GameObject canvas = Make("Canvas");
        GameObject inventory = Panel("InventoryPanel", canvas);
        // All grids share the one slot template.
        Grid<InventoryBackpack>("Backpack", inventory, slot);
        Grid<InventoryEquipped>("Equipped", inventory, slot);
        RecipesWindow recipes = Make("Crafting", inventory).AddComponent<RecipesWindow>();
        recipes.recipeItemPrefab = recipe;
        recipes.recipesGridTrf = Make("Recipes", recipes.gameObject).transform;
        recipes.buttonNames = new[] { "Survival", "Building" };
        // The two tab highlights follow the order of buttonNames and share a single sprite.
        recipes.btnsHighlights = new[] { Img("TabSurvival", recipes.gameObject), Img("TabBuilding", recipes.gameObject) };
        recipes.btnsHighlights[0].sprite = recipes.btnsHighlights[1].sprite = new Sprite { name = "Highlight" };
        RecipeDetails details = Make("RecipeDetails", inventory).AddComponent<RecipeDetails>();
        details.text = details.gameObject.AddComponent<Text>();
        // Unlike the inventory panel, the box panel starts inactive.
        GameObject boxPanel = Panel("BoxPanel", canvas, false);
        Grid<BoxPack>("BoxPack", boxPanel, slot);
        Grid<InventoryBackpackBox>("BackpackBox", boxPanel, slot);

        // The HUD.
        GameObject gui = Panel("ScreenGameGUI", canvas);
        GameObject playing = Panel("PlayingPanel", gui);
        Txt("Scores", playing).gameObject.AddComponent<ScoresText>();
        Txt("Level", playing).gameObject.AddComponent<TextLevel>();
        Txt("XP", playing).gameObject.AddComponent<TextXP>().ind = Img("XPFill", playing);
        GameObject tool = Make("Tool", playing);
        ScreenItem screenItem = tool.AddComponent<ScreenItem>();
        screenItem.ToolImage = Img("ToolImage", tool);
        screenItem.FillArea = Img("ToolFill", tool);
        screenItem.PercentText = Txt("ToolPercent", tool);
        // WeaponsStrenght sits on the same Tool object and shares the ScreenItem built just above.
        tool.AddComponent<WeaponsStrenght>().screenItem = screenItem;
        Grid<InventoryHotPanel>("HotPanel", playing, slot);
        Make("Scrollbar", playing).AddComponent<Scrollbar>().gameObject.AddComponent<ScrollSizeChange>();
        GameObject joy = Make("Joystick", canvas);
        joy.AddComponent<Canvas>();
        Img("Stick", joy);

        GameObject gcObject = Make("GameController");
        GameController gc = gcObject.AddComponent<GameController>();
        PlayerData data = gcObject.GetComponent<PlayerData>();
        // Only the health bar has isCurrentAndMax set.
        data.healthBar = Bar("HealthBar", playing, true);
        data.energyBar = Bar("EnergyBar", playing, false);
        data.fulnessBar = Bar("FulnessBar", playing, false);
        data.warmBar = Bar("WarmBar", playing, false);
        gc.joy = joy;
        gc.joystickImage = joy.AddComponent<Image>();
        gc.ScreenGameGUI = gui;
        gc.plaingpanel = playing;
        gc.inventorypanel = inventory;
        gc.boxpanel = boxPanel;
        gc.intro = Panel("Intro", canvas, false);
        gc.tutor = Panel("Tutor", canvas, false);
        gc.ScreenWin = Panel("ScreenWin", canvas, false);
        gc.ScreenLose = Panel("ScreenLose", canvas, false);
        gc.scoresToNewLife = 100;
        // The preset text repeats the 100 set in scoresToNewLife.
        gc.textToNewLife = Txt("TextToNewLife", gc.ScreenLose, "New life: 100 scores");
        gc.dayCounter = Txt("DayCounter", playing);
        gc.dayNightIndicator = Make("DayNightIndicator", playing).AddComponent<RectTransform>();
        // These four buttons start inactive.
        gc.btnLoot = Panel("BtnLoot", playing, false);
        gc.btnTreeHighlight = Panel("BtnTreeHighlight", playing, false);
        gc.btnSleep = Panel("BtnSleep", playing, false);
        gc.CookButton = Panel("CookButton", playing, false);
        gc.btnCreator = Panel("BtnCreator", playing);
        gc.btnCreatorCancel = Panel("BtnCreatorCancel", playing);
        gc.Slider = Panel("Slider", playing);
        gc.buttonExitFromVehicle = Panel("ButtonExitFromVehicle", playing);
        gc.buttonExitFromVehicle.AddComponent<ButtonBoat>();
        // These four stay active but are hidden by zero scale, the way Creator's HideButtons hides
        // three of them. Program's show skips zero-scaled objects and their children.
        foreach (GameObject button in new[] { gc.btnCreator, gc.btnCreatorCancel, gc.Slider, gc.buttonExitFromVehicle })
        {
            button.transform.localScale = Vector3.zero;
        }
        gc.Head = Wear("SlotHead", playing);
        gc.Body = Wear("SlotBody", playing);
        gc.Hands = Wear("SlotHands", playing);
        gc.Lags = Wear("SlotLags", playing);
        gc.Steps = Wear("SlotSteps", playing);
        gc.Bag = Wear("SlotBag", playing);
        GameObject journal = Make("LootJournal", playing);
        journal.AddComponent<Image>();
        gc.lootJournal = journal.AddComponent<LootJournal>();
        gc.lootJournal.ImageRes = Img("ImageRes", journal);
        gc.lootJournal.text = Txt("JournalText", journal);
        gc.healthBarForResources = Make("ResourceHealth", playing).AddComponent<HealthBarResources>();
        gc.healthBarForResources.bar = Panel("ResourceBar", gc.healthBarForResources.gameObject, false);
        gc.healthBarForResources.fill = Img("ResourceFill", gc.healthBarForResources.bar);
        gc.simpleFader = Make("Fader", canvas).AddComponent<SimpleFader>();
        gc.simpleFader.gameObject.AddComponent<Image>();
        gc.faderBlack1 = Img("FaderBlack1", canvas);
        gc.faderBlack2 = Img("FaderBlack2", canvas);
        // Both fader images start with alpha 0, so show prints no color line for them.
        gc.faderBlack1.color = gc.faderBlack2.color = Color.clear;
        gc.textSleeping = Txt("TextSleeping", canvas, "Sleeping...", false).gameObject;
        gc.PMapa = new[] { Img("Mapa1", canvas).gameObject, Img("Mapa2", canvas).gameObject };
        Saver saver = Make("AutoSaver", playing).AddComponent<Saver>();
        saver.isSaving = true;
        saver.fillArea = Img("SaveFill", saver.gameObject);
        gc.soundEat = Sound("SoundEat", gcObject);
        gc.soundFry = Sound("SoundFry", gcObject);
        gc.soundWoodCut = Sound("SoundWoodCut", gcObject);
        gc.soundStoneCut = Sound("SoundStoneCut", gcObject);
        // No field keeps this sound; it exists only as a root object named sndTrap.
        Sound("sndTrap");

        // The world and the player.
        gc.creator = Make("Creator").AddComponent<Creator>();
        gc.buildsaver = Make("BuildSaver").AddComponent<BuildSaver>();
        gc.daynight = Make("DayNightSurvival").AddComponent<DayNightSurvival>();
        // The ground's top surface is at y 0, since its centre is -0.5 and its height is 1, and it
        // spans 200 by 200 around the origin. The seabed is the same size, 300 along x and 10
        // lower.
        Box(Make("Ground"), new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), false);
        Box(Make("Seabed"), new Vector3(300, -10.5f, 0), new Vector3(200, 1, 200), false);
        GameObject waterUp = Make("WaterUp");
        // The water surface object sits 2 below the ground. UnderwaterCamera is handed it below.
        waterUp.transform.position = new Vector3(0, -2, 0);

        // The Player tag is what Campfire's triggers check. The name is Program's default second
        // object for enter and exit.
        GameObject player = Make("FPSController", null, true, "Player");
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        player.AddComponent<FirstPersonController>();
        gc.playerController = player.AddComponent<PlayerController>();
        gc.weaponController = player.AddComponent<WeaponController>();
        // The weapon list is fists first, then the bow.
        gc.weaponController.weapons = new[] { new Weapon { type = ItemType.Fists }, new Weapon { type = ItemType.Bow } };
        gc.weaponController.BoxPanel = boxPanel;
        gc.weaponController.playingPanel = playing;
        GameObject cam = Make("MainCamera", player, true, "MainCamera");
        // The camera sits 0.6 above the player's origin, so at world y 1.6 at the start.
        cam.transform.localPosition = new Vector3(0, 0.6f, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>().loop = true;
        cam.AddComponent<BloomOptimized>().enabled = false;
        cam.AddComponent<BlurOptimized>().enabled = false;
        UnderwaterCamera underwater = cam.AddComponent<UnderwaterCamera>();
        underwater.WaterUp = waterUp;
        underwater.WaterDown = Make("WaterDown", null, false);
        underwater.splash = new AudioClip { name = "splash" };
        underwater.seagull = Sound("Seagull", null, true);
        underwater.waterBreeze = new[] { Sound("WaterBreeze", null, true) };
        // The ambient loops start at build time, so show lists them from the first frame.
        underwater.seagull.Play();
        underwater.waterBreeze[0].Play();
        underwater.barOxygenObjects = new[] { Panel("OxygenBar", playing, false) };
        underwater.fogColorUnder = new Color(0, 0.3f, 0.4f);
        underwater.fogColorOver = Color.gray;
        underwater.NeedEffects = true;

        LootItem sticks = Loot("Sticks", ItemType.Stick, new Vector3(3, 0.5f, 0), (ItemType.Stick, 4), (ItemType.Fiber, 3));
        // Loot had set startCount to the full counts {4, 3} and P to zeros. Here they become {2,
        // 1} and 50 each.
        sticks.startCount = new[] { 2, 1 };
        sticks.P = new[] { 50f, 50f };
        Loot("Carcass", ItemType.Meat, new Vector3(-3, 0.5f, 0), (ItemType.Meat, 2), (ItemType.Leather, 1));
        Loot("Fish", ItemType.Fish, new Vector3(0, 0.5f, 8));
        LootItem lake = Loot("Lake", ItemType.Flower, new Vector3(0, 0.5f, 12), (ItemType.Flower, 1));
        lake.IsWater = true;
        lake.isFinite = false;
        LootItem treasure = Loot("Treasure", ItemType.Iron, new Vector3(6, 0.5f, 6));
        treasure.IsMoneyTresure = true;
        treasure.money = 500;
        // Box keeps its object and is not finite. MaxSize 10 and CurrenSize 3 are set on it
        // directly.
        LootItem box = Loot("Box", ItemType.Wood, new Vector3(-6, 0.5f, 6), (ItemType.Meat, 2), (ItemType.Leather, 3), (ItemType.Jacket, 1));
        box.doDestroyObject = false;
        box.isFinite = false;
        box.MaxSize = 10;
        box.CurrenSize = 3;

        // Health 3 with 3 wood for the tree, and health 4 with 4 stone for the rock.
        Tree("Tree", new Vector3(10, 2, 0), 3, (ItemType.Wood, 3));
        TreeController rock = Tree("Rock", new Vector3(10, 2, 5), 4, (ItemType.Stone, 4));
        rock.isNonDestroyed = true;
        rock.isRandom = true;
        rock.startCount = new[] { 2 };
        rock.P = new[] { 50f };
        // The pond is a solid tree-shaped collider centred at ground level and marked as water.
        Tree("Pond", new Vector3(10, 0, -5), 1, (ItemType.Fish, 1)).isWater = true;

        // This campfire is a scene object apart from the prefab: a 3x1x3 trigger, so walking in
        // switches cooking on and the cook button appears.
        Box(Make("Campfire"), new Vector3(5, 0.5f, -5), new Vector3(3, 1, 3)).gameObject.AddComponent<Campfire>();
        // The bed is a default trigger carrying Sleeping.
        Box(Make("Bed"), new Vector3(-5, 0.5f, -5), new Vector3(2, 1, 2)).gameObject.AddComponent<Sleeping>();
        GameObject trap = Make("Trap");
        Box(trap, new Vector3(15, 0.1f, 5), new Vector3(1, 0.2f, 1));
        trap.AddComponent<Rigidbody>();
        Trap trapScript = trap.AddComponent<Trap>();
        trapScript.p1 = Make("TrapJaw1", trap).transform;
        trapScript.p2 = Make("TrapJaw2", trap).transform;
        // The rabbit is tagged Animal. BotController destroys it once its health reaches 0.
        GameObject rabbit = Make("Rabbit", null, true, "Animal");
        Box(rabbit, new Vector3(20, 0.5f, 5), Vector3.one);
        rabbit.AddComponent<BotController>();
        // SimpleRotate makes show print the buoy's rotation.
        Make("Buoy").AddComponent<SimpleRotate>();

        GameObject plane = Make("Airplane");
        // The airplane has a solid 4x1x6 collider and a Rigidbody.
        Box(plane, new Vector3(30, 0.5f, 0), new Vector3(4, 1, 6), false);
        plane.AddComponent<Rigidbody>();
        VehicleAirplane airplane = plane.AddComponent<VehicleAirplane>();
        airplane.speed = 50;
        airplane.speedRot = 60;
        airplane.wheel = Make("Wheel", plane).transform;
        // The wheel sits 0.4 below the plane's centre and the seat 1 above it.
        airplane.wheel.localPosition = new Vector3(0, -0.4f, 0);
        airplane.playerPlace = Make("PlayerPlace", plane).transform;
        airplane.playerPlace.localPosition = new Vector3(0, 1, 0);
    }
}
