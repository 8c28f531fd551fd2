/*
 * Exercises the backpack and the actions built on it. Each test drives a live GameController set
 * up by GameTest, then checks item counts, UI state and time scale. Most tests begin with Play, so
 * the save is cleared and the intro is closed first. Pickups are reached by firing a trigger
 * between a named object and the player, after which LootTheItem acts on whatever the player
 * stands in. A full backpack is always made the same way: InventoryMaxSize is set equal to
 * InventorySize.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Start, intro, loot, container, craft, cook, eat, wear, equip, build.
/// </summary>
public class InventoryTests : GameTest
{
    [Fact]
    public void StartEquipsFistsOpensTheIntroPausedAndLoadsTheSave()
    {
        // A fresh start has no save, so the intro opens with time stopped and the joystick off,
        // and the start itself is expected to write tutor_ as 1.
        Start();
        Assert.Equal("Fists", WeaponsStrenght.Instance.screenItem.ToolImage.sprite.name);
        Assert.True(gc.intro.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gc.joystickImage.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("tutor_"));
        // Writing these keys and restarting without clearing checks that the save is read: the
        // intro stays shut, scores is 7, PMapa[0] is shown and PMapa[1] is hidden.
        PlayerPrefs.SetInt("scores", 7);
        PlayerPrefs.SetInt("Mapa2", 1);
        Start(fresh: false);
        Assert.False(gc.intro.activeSelf);
        Assert.Equal(7, gc.scores);
        Assert.True(gc.PMapa[0].activeSelf);
        Assert.False(gc.PMapa[1].activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IntroTutorialAndPause()
    {
        Start();
        gc.SwitchIntro(false);
        Assert.False(gc.intro.activeSelf);
        Assert.Equal(1, Time.timeScale);
        gc.OpenTutor();
        Assert.True(gc.tutor.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // With the panel hidden by hand, a second OpenTutor call is expected to leave it hidden
        // and set time back to 1 rather than reopen it.
        gc.tutor.SetActive(false);
        gc.OpenTutor();
        Assert.False(gc.tutor.activeSelf);
        Assert.Equal(1, Time.timeScale);
        gc.SetPause(true);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gc.joystickImage.enabled);
        gc.SetPause(false);
        Assert.True(gc.joystickImage.enabled);
    }

    [Fact]
    public void LootFillsTheBackpackAndRemovesThePickupButNotTheWater()
    {
        Play();
        // Entering the trigger shows the loot button. One loot gives 2–3 Stick and 1–2 Fiber, the
        // journal names the last pickup, and a frame later the pickup object is gone.
        Trigger("Sticks", true);
        Assert.True(gc.btnLoot.activeSelf);
        gc.LootTheItem();
        Engine.Frame();
        Assert.InRange(Count(ItemType.Stick), 2, 3);
        Assert.InRange(Count(ItemType.Fiber), 1, 2);
        Assert.Equal("You picked up a Fiber", gc.lootJournal.text.text);
        Assert.Null(Find("Sticks"));
        // The Lake is never removed, so two loots give 2 Flower. Leaving it first makes the
        // Treasure the loot target, which pays 500 scores instead of items.
        Trigger("Lake", true);
        gc.LootTheItem();
        gc.LootTheItem();
        Engine.Frame();
        Assert.Equal(2, Count(ItemType.Flower));
        Assert.NotNull(Find("Lake"));
        Trigger("Lake", false);
        Trigger("Treasure", true);
        gc.LootTheItem();
        Assert.Equal(500, gc.scores);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LootWithAFullBackpackTakesNothing()
    {
        Play();
        // With the backpack full, looting adds nothing and the journal shows the refusal text,
        // backtick included.
        gc.playerData.InventoryMaxSize = gc.playerData.InventorySize;
        Trigger("Carcass", true);
        gc.LootTheItem();
        Assert.Equal(0, Count(ItemType.Meat));
        Assert.Equal("Can`t loot", gc.lootJournal.text.text);
    }

    [Fact]
    public void AFishIsKeptAboutOneTimeInFive()
    {
        Play();
        // The seed makes the 200 draws repeat from run to run. One in five would keep 40 fish, and
        // 20–60 leaves room on both sides. Each round spawns a new Fish touching the player.
        Random.InitState(1);
        for (int i = 0; i < 200; i++)
        {
            Engine.Trigger(Object.Instantiate(Find("Fish")), gc.pltr.gameObject, true);
            gc.LootTheItem();
        }
        Assert.InRange(Count(ItemType.Fish), 20, 60);
    }

    [Fact]
    public void ContainerOpensBesideTheBackpackAndIsWrittenBackOnClose()
    {
        Play();
        // Looting the Box opens its panel and pauses. BoxPack holds the box contents, and
        // InventoryBackpackBox mirrors the backpack, Fists included.
        Trigger("Box", true);
        gc.LootTheItem();
        Assert.True(gc.boxpanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, BoxPack.Instance.itemsDictionary[ItemType.Leather].count);
        Assert.True(InventoryBackpackBox.Instance.itemsDictionary.ContainsKey(ItemType.Fists));
        // After one Meat is taken out, poot2backpack empties both panel lists and writes the rest
        // back to whatToLoot. That list is read here as type and count run together.
        BoxPack.Instance.RemoveItem(ItemType.Meat);
        gc.poot2backpack();
        Engine.Frame();
        Assert.Empty(BoxPack.Instance.itemsDictionary);
        Assert.Empty(InventoryBackpackBox.Instance.itemsDictionary);
        LootItem box = Find("Box").GetComponent<LootItem>();
        Assert.Equal("Leather3 Meat1 Jacket1", string.Join(" ", box.whatToLoot.Select(i => i.type + "" + i.count)));
    }

    [Fact]
    public void CraftingListsTintsAndCraftsTheRecipes()
    {
        Play();
        // 3 Wood and 2 Stone are enough for Campfire (index 2), so it is tinted active while Arrow
        // (index 0) keeps the inactive colour.
        gc.LootTheItem(ItemType.Wood, 3);
        gc.LootTheItem(ItemType.Stone, 2);
        gc.inventorypanel.SetActive(true);
        RecipesWindow window = RecipesWindow.Instance;
        Assert.Equal("Arrow Bow Campfire Jacket", string.Join(" ", window.recipeItems.Select(r => r.text.text)));
        Assert.Equal(window.inactiveColor, window.recipeItems[0].button.colors.normalColor);
        Assert.Equal(window.activeColor, window.recipeItems[2].button.colors.normalColor);
        Assert.True(window.btnsHighlights[0].enabled);
        Assert.False(window.btnsHighlights[1].enabled);
        // The details list have/need per ingredient. Crafting spends them, and the text refreshes
        // to 0/3 and 0/2.
        window.recipeItems[2].ItemClick();
        Assert.Equal("Wood 3/3\nStone 2/2\n", RecipeDetails.Instance.text.text);
        RecipeDetails.Instance.Craft();
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.Equal("Wood 0/3\nStone 0/2\n", RecipeDetails.Instance.text.text);
        window.changeReclist("Building");
        Assert.Equal("BFloor well", string.Join(" ", window.recipeItems.Select(r => r.text.text)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CraftingWithAFullBackpackKeepsTheIngredients()
    {
        Play();
        gc.LootTheItem(ItemType.Wood, 3);
        gc.LootTheItem(ItemType.Stone, 2);
        // A full backpack refuses the craft, so no Campfire appears and the 3 Wood stay.
        gc.playerData.InventoryMaxSize = gc.playerData.InventorySize;
        gc.CraftItem(ItemsSetup.Instance.recipes[0]);
        Assert.Equal(0, Count(ItemType.Campfire));
        Assert.Equal(3, Count(ItemType.Wood));
    }

    [Fact]
    public void CookingFriesMeatOnlyAtAFire()
    {
        Play();
        gc.LootTheItem(ItemType.Meat, 2);
        // Away from a fire, Cook changes nothing. At the Campfire one Meat becomes one FriedMeat
        // and the fry sound starts.
        gc.Cook();
        Assert.Equal(2, Count(ItemType.Meat));
        Trigger("Campfire", true);
        Assert.True(gc.CookButton.activeSelf);
        gc.Cook();
        Assert.Equal(1, Count(ItemType.Meat));
        Assert.Equal(1, Count(ItemType.FriedMeat));
        Assert.True(gc.soundFry.isPlaying);
        // After the FriedMeat is eaten and the backpack is made full, Cook must neither use the
        // last Meat nor add a FriedMeat.
        gc.ConsumeItem(ItemType.FriedMeat);
        gc.playerData.InventoryMaxSize = gc.playerData.InventorySize;
        gc.Cook();
        Assert.Equal(1, Count(ItemType.Meat));
        Assert.Equal(0, Count(ItemType.FriedMeat));
        Trigger("Campfire", false);
        Assert.False(gc.canCook);
        Assert.False(gc.CookButton.activeSelf);
    }

    [Fact]
    public void EatingTakesOneFoodAndAddsItsAmounts()
    {
        Play();
        gc.LootTheItem(ItemType.FriedMeat, 2);
        gc.LootTheItem(ItemType.Wood);
        // Starting from 50 and 50, one FriedMeat gives 80 fulness and 60 health, so it adds 30 and
        // 10. Wood is not eaten and stays at 1.
        gc.playerData.fulnessCurrent = 50;
        gc.playerData.healthCurrent = 50;
        gc.Eat(ItemType.FriedMeat);
        Assert.Equal(1, Count(ItemType.FriedMeat));
        Assert.Equal(80, gc.playerData.fulnessCurrent);
        Assert.Equal(60, gc.playerData.healthCurrent);
        gc.Eat(ItemType.Wood);
        Assert.Equal(1, Count(ItemType.Wood));
    }

    [Fact]
    public void WearingFillsTheSlotAndRaisesTheMaxima()
    {
        Play();
        gc.LootTheItem(ItemType.Jacket, 2);
        int bag = gc.playerData.InventoryMaxSize;
        // The Jacket fills the Body slot, raises healthMax to 120 and adds 4 places. A second Wear
        // with the slot taken uses no Jacket and adds nothing.
        gc.Wear(ItemType.Jacket);
        Assert.Equal("Jacket", gc.Body.SlotImage.sprite.name);
        Assert.Equal(120, gc.playerData.healthMax);
        Assert.Equal(bag + 4, gc.playerData.InventoryMaxSize);
        gc.Wear(ItemType.Jacket);
        Assert.Equal(1, Count(ItemType.Jacket));
        Assert.Equal(120, gc.playerData.healthMax);
    }

    [Fact]
    public void EquipShowsTheToolAndChangesTheWeapon()
    {
        Play();
        gc.LootTheItem(ItemType.Bow);
        gc.Equip(ItemType.Bow);
        Engine.Frame();
        Assert.Equal("Bow", WeaponsStrenght.Instance.screenItem.ToolImage.sprite.name);
        Assert.Equal(ItemType.Bow, InventoryEquipped.Instance.itemsDictionary.Keys.Single());
        Assert.Equal(ItemType.Bow, gc.weaponController.currentWeapon.type);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuildingPlacesOrCancelsTheHeldObject()
    {
        Play();
        gc.LootTheItem(ItemType.BFloor, 2);
        // UseItem takes the item id as an int. After a second the held floor sits at y 0 with x on
        // the fbGridSize grid, and the place button is shown at scale one.
        gc.UseItem((int)ItemType.BFloor);
        Engine.Run(1);
        GameObject floor = gc.creator.obj;
        Assert.Equal(0, floor.transform.position.y);
        Assert.Equal(Vector3.one, gc.btnCreator.transform.localScale);
        Assert.Equal(0, floor.transform.position.x % gc.fbGridSize);
        // Placing uses one BFloor and hides the button by scaling it to zero.
        gc.creator.Place();
        Assert.Equal(1, Count(ItemType.BFloor));
        Assert.Equal(Vector3.zero, gc.btnCreator.transform.localScale);
        gc.UseItem((int)ItemType.BFloor);
        GameObject second = gc.creator.obj;
        // Cancel destroys the held copy. The checks use == rather than Assert.Null because a
        // destroyed Unity object compares equal to null while the reference is still set.
        gc.creator.Cancel();
        Engine.Frame();
        Assert.True(second == null);
        Assert.False(floor == null);
        // From x 1000, UseItem starts no placement and the count stays at 1.
        gc.pltr.position = new Vector3(1000, 1, 0);
        gc.UseItem((int)ItemType.BFloor);
        Assert.True(gc.creator.obj == null);
        Assert.Equal(1, Count(ItemType.BFloor));
    }
}
