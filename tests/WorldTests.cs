/*
 * Drives the world systems over time: harvesting, levels, saving, survival stats, death and
 * revival, sleep, the day cycle, the HUD, traps, diving, the airplane and helper commands. Each
 * test starts from Play or Start, then advances the game with Engine.Run for a span of time or
 * Engine.Frame for one update. After that it reads fields, PlayerPrefs keys or on-screen texts.
 * Restart checks call Start with fresh false, which keeps PlayerPrefs, so the saved state loads
 * into a new GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Harvest, levels, save, new game, survive, revive, sleep, day, HUD, trap,
/// underwater, airplane, dev helpers, menu.
/// </summary>
public class WorldTests : GameTest
{
    [Fact]
    public void HarvestGivesLootScoresAndRemovesOrRefills()
    {
        Play();
        // Entering the Tree lights its highlight. Three one-point hits fell it for 3 Wood, 1 score
        // and 1 XP, show the resource health bar, and remove the tree and its highlight.
        Trigger("Tree", true);
        Assert.True(gc.btnTreeHighlight.activeSelf);
        TreeController tree = Find("Tree").GetComponent<TreeController>();
        for (int i = 0; i < 3; i++)
        {
            tree.ChangeHealth(-1);
        }
        Engine.Frame();
        Assert.Equal(3, Count(ItemType.Wood));
        Assert.Equal(1, gc.scores);
        Assert.Equal(1, gc.playerXP);
        Assert.True(gc.soundWoodCut.isPlaying);
        Assert.True(gc.healthBarForResources.bar.activeSelf);
        Assert.Null(Find("Tree"));
        Assert.False(gc.btnTreeHighlight.activeSelf);
        // The Rock takes four hits and gives 2–3 Stone, then refills to full health instead of
        // going away.
        TreeController rock = Find("Rock").GetComponent<TreeController>();
        for (int i = 0; i < 4; i++)
        {
            rock.ChangeHealth(-1);
        }
        Engine.Frame();
        Assert.InRange(Count(ItemType.Stone), 2, 3);
        Assert.Equal(rock.treeHealthMax, rock.treeHealth);
        Assert.True(gc.soundStoneCut.isPlaying);
        // The Pond pays one Fish per hit, and the count is read without waiting a frame.
        TreeController pond = Find("Pond").GetComponent<TreeController>();
        pond.ChangeHealth(-1);
        pond.ChangeHealth(-1);
        Assert.Equal(2, Count(ItemType.Fish));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void XPRaisesLevelsByTheFormulaAndTheHUDShowsThem()
    {
        Play();
        // 80 XP is expected to reach level 4 with the text 80/120. The fill of 5/45, about 0.111,
        // is compared to three decimals.
        gc.PlayerXPAdd(80);
        Engine.Frame();
        Assert.Equal(4, gc.playerLVL);
        Assert.Equal("4", Find("Level").GetComponent<Text>().text);
        Assert.Equal("80/120", Find("XP").GetComponent<Text>().text);
        Assert.Equal(5f / 45, Find("XPFill").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void SaveThenRestartRestoresTheGame()
    {
        Play();
        // Each value set here is read back after the restart, including one BFloor placed out of
        // two and the player moved to (5, 1, 7).
        gc.scores = 42;
        gc.PlayerXPAdd(20);
        gc.Day = 3;
        gc.daynight.stime = 200;
        gc.LootTheItem(ItemType.Wood, 5);
        gc.LootTheItem(ItemType.Jacket);
        gc.LootTheItem(ItemType.BFloor, 2);
        gc.Wear(ItemType.Jacket);
        gc.weaponController.weapons[0].Durability = 40;
        gc.playerData.healthCurrent = 55;
        gc.UseItem((int)ItemType.BFloor);
        Engine.Frame();
        gc.creator.Place();
        gc.pltr.position = new Vector3(5, 1, 7);
        // Items and builds are saved by two separate calls, and both must run before the restart.
        gc.SaveAllItems();
        BuildSaver.Instance.SaveAllBuilds();
        Start(fresh: false);
        Assert.Equal(42, gc.scores);
        Assert.Equal(20, gc.playerXP);
        // 20 XP reloads as level 2. The day clock is allowed to move by up to 1 during the
        // restart. Fists is counted in the backpack, and the placed floor returns as
        // BFloor(Clone).
        Assert.Equal(2, gc.playerLVL);
        Assert.Equal(3, gc.Day);
        Assert.InRange(gc.daynight.stime, 200, 201);
        Assert.Equal(5, Count(ItemType.Wood));
        Assert.Equal(1, Count(ItemType.Fists));
        Assert.Equal(1, Count(ItemType.BFloor));
        Assert.Equal("Jacket", gc.Body.SlotImage.sprite.name);
        Assert.Equal(120, gc.playerData.healthMax);
        Assert.Equal(40, gc.weaponController.weapons[0].Durability);
        Assert.Equal(55, gc.playerData.healthCurrent);
        Assert.Equal(5, gc.pltr.position.x);
        Assert.Equal(7, gc.pltr.position.z);
        Assert.NotNull(Find("BFloor(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutosaveSavesOnTimeAndRunsTheProgressFill()
    {
        Play();
        // With the interval at half a second, one second of play writes scores. Builds reads 0
        // rather than the -1 default, so that key was written too, and the progress fill is below
        // 1.
        Saver.Instance.timeToSave = 0.5f;
        gc.scores = 9;
        Engine.Run(1);
        Assert.Equal(9, PlayerPrefs.GetInt("scores"));
        Assert.Equal(0, PlayerPrefs.GetInt("Builds", -1));
        Assert.True(Saver.Instance.fillArea.fillAmount < 1);
    }

    [Fact]
    public void ReplayClearsTheSaveAndReloadsEvenWhilePaused()
    {
        Play();
        gc.scores = 5;
        gc.SaveAllItems();
        // Replay clears the save at once even while paused. The reload lands between 0.5 and 1
        // second later, seen as a new GameController with scores 0.
        gc.SetPause(true);
        gc.Replay();
        Assert.False(PlayerPrefs.HasKey("scores"));
        Engine.Run(0.5f);
        Assert.Same(gc, GameController.Instance);
        Engine.Run(0.5f);
        Assert.NotSame(gc, GameController.Instance);
        Assert.Equal(0, GameController.Instance.scores);
    }

    [Fact]
    public void StatsRunDownAndTheGameIsLostAtZeroHealth()
    {
        Play();
        PlayerData data = gc.playerData;
        float fulness = data.fulnessCurrent;
        // One second lowers fulness only. With fulness at 0, the next second drops health to
        // 98–99.5, the bar reads 99/100 and the fader turns red.
        Engine.Run(1);
        Assert.True(data.fulnessCurrent < fulness);
        Assert.Equal(100, data.healthCurrent);
        data.fulnessCurrent = 0;
        Engine.Run(1);
        Assert.InRange(data.healthCurrent, 98, 99.5f);
        Assert.Equal("99/100", Find("HealthBarText").GetComponent<Text>().text);
        Assert.Equal(1, gc.simpleFader.color.r);
        Assert.True(gc.simpleFader.color.a > 0);
        // Health just above zero runs out within 0.1 s, which shows the lose screen, stops time
        // and disables the player.
        data.healthCurrent = 0.01f;
        Engine.Run(0.1f);
        Assert.True(gc.ScreenLose.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gc.playerController.isActive);
    }

    [Fact]
    public void NewLifeSpendsScoresAndResumes()
    {
        Play();
        gc.playerData.fulnessCurrent = 0;
        gc.playerData.healthCurrent = 0.01f;
        Engine.Run(0.1f);
        // NewLife costs 100 scores. With 50 it is refused. With 150 it leaves 50 and restores
        // health, time and control.
        gc.scores = 50;
        gc.NewLife();
        Assert.True(gc.ScreenLose.activeSelf);
        Assert.Equal(50, gc.scores);
        gc.scores = 150;
        gc.NewLife();
        Assert.False(gc.ScreenLose.activeSelf);
        Assert.Equal(50, gc.scores);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, gc.playerData.healthCurrent);
        Assert.True(gc.playerController.isActive);
    }

    [Fact]
    public void SleepingFadesAdvancesTimeAndRefills()
    {
        Play();
        Trigger("Bed", true);
        Assert.True(gc.btnSleep.activeSelf);
        gc.playerData.healthCurrent = 30;
        gc.playerData.energyCurrent = 20;
        float time = gc.daynight.stime;
        // Sleep shows its text, and the black fader is fully opaque by 3 s. By 6.1 s the clock has
        // gained 108–113, health is full and the text is gone.
        gc.BtnSleep();
        Assert.True(gc.textSleeping.activeSelf);
        Engine.Run(3);
        Assert.Equal(1, gc.faderBlack1.color.a);
        Engine.Run(3.1f);
        Assert.InRange(gc.daynight.stime, time + 108, time + 113);
        Assert.Equal(100, gc.playerData.healthCurrent);
        Assert.False(gc.textSleeping.activeSelf);
        Trigger("Bed", false);
        Assert.False(gc.btnSleep.activeSelf);
    }

    [Fact]
    public void DaysPassAndTheDialTurns()
    {
        Play();
        // With dayLength 2, 1.1 units end on day 1 and 2.1 units on day 2. The dial's z angle must
        // lie between 180 − stime and 184 − stime.
        gc.daynight.dayLength = 2;
        Engine.Run(1.1f);
        Assert.Equal(1, gc.Day);
        Engine.Run(1);
        Assert.Equal(2, gc.Day);
        Assert.Equal("DAY 2", gc.dayCounter.text);
        Assert.InRange(gc.dayNightIndicator.rotation.eulerAngles.z, 180 - gc.daynight.stime, 184 - gc.daynight.stime);
    }

    [Fact]
    public void HUDShowsScoresBarsScrollbarFaderAndRocking()
    {
        Play();
        gc.scores = 12;
        Transform buoy = Find("Buoy").transform;
        Engine.Run(0.5f);
        // 37.01 of 50 energy is 74.02 percent, shown as 74. The fader must be nearly opaque one
        // frame after StartFade, and the Buoy must be tilted on x after half a second.
        gc.playerData.energyMax = 50;
        gc.playerData.energyCurrent = 37.01f;
        gc.simpleFader.StartFade(Color.red);
        Engine.Frame();
        Assert.Equal("12", Find("Scores").GetComponent<Text>().text);
        Assert.Equal("100/100", Find("HealthBarText").GetComponent<Text>().text);
        Assert.Equal("74", Find("EnergyBarText").GetComponent<Text>().text);
        Assert.Equal(0, Find("Scrollbar").GetComponent<Scrollbar>().size);
        Assert.True(Find("Fader").GetComponent<Image>().color.a > 0.9f);
        Assert.NotEqual(0, buoy.rotation.eulerAngles.x);
    }

    [Fact]
    public void TrapKillsAnAnimalAndGoesAfterItsLife()
    {
        Play();
        // Sticks entering the trap set nothing off, so the trap survives 11 s. A Rabbit is removed
        // with the trap sound, and 11 s later the trap itself is gone.
        Engine.Trigger(Find("Trap"), Find("Sticks"), true);
        Engine.Run(11);
        Assert.NotNull(Find("Trap"));
        Engine.Trigger(Find("Trap"), Find("Rabbit"), true);
        Engine.Frame();
        Assert.Null(Find("Rabbit"));
        Assert.True(Find("sndTrap").GetComponent<AudioSource>().isPlaying);
        Engine.Run(11);
        Assert.Null(Find("Trap"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnderwaterSwitchesFogSoundsAndOxygenBars()
    {
        Play();
        UnderwaterCamera camera = Find("MainCamera").GetComponent<UnderwaterCamera>();
        // At (300, 0, 0) the camera goes under: far clip 25, underwater fog, oxygen bar and bloom
        // on, seagull off. Back at (0, 3, 0) the far clip returns to 85, the oxygen bar hides and
        // the seagull plays.
        gc.pltr.position = new Vector3(300, 0, 0);
        Engine.Run(2);
        Assert.True(camera.isUnder);
        Assert.Equal(25, Camera.main.farClipPlane);
        Assert.Equal(camera.fogColorUnder, RenderSettings.fogColor);
        Assert.True(Find("OxygenBar").activeSelf);
        Assert.False(camera.seagull.isPlaying);
        Assert.True(camera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled);
        gc.pltr.position = new Vector3(0, 3, 0);
        Engine.Run(1);
        Assert.False(camera.isUnder);
        Assert.Equal(85, Camera.main.farClipPlane);
        Assert.False(Find("OxygenBar").activeSelf);
        Assert.True(camera.seagull.isPlaying);
    }

    [Fact]
    public void AirplaneBoardsTaxisFliesAndLeaves()
    {
        Play();
        GameObject plane = Find("Airplane");
        VehicleAirplane airplane = plane.GetComponent<VehicleAirplane>();
        // Boarding disables the CharacterController and shows the exit button. Full Acc moves the
        // plane along +z while still on the ground. Up to 250 frames are then allowed for
        // take-off, with the player held at playerPlace.
        Trigger("Airplane", true);
        Assert.True(airplane.inAirplane);
        Assert.False(gc.pltr.GetComponent<CharacterController>().enabled);
        Assert.Equal(Vector3.one, gc.buttonExitFromVehicle.transform.localScale);
        Vector3 start = plane.transform.position;
        CrossPlatformInputManager.SetAxis("Acc", 1);
        Engine.Run(1);
        Assert.False(airplane.inAir);
        Assert.True(plane.transform.position.z > start.z + 0.5f);
        for (int i = 0; i < 250 && !airplane.inAir; i++)
        {
            Engine.Frame();
        }
        Assert.True(airplane.inAir);
        Assert.Equal(airplane.playerPlace.position, gc.pltr.position);
        // CrossPlatformInputManager axes are static, so Acc is reset before leaving to keep it
        // from carrying into later tests.
        CrossPlatformInputManager.SetAxis("Acc", 0);
        gc.buttonExitFromVehicle.GetComponent<ButtonBoat>().ExitVehicle();
        Assert.False(airplane.inAirplane);
        Assert.True(gc.pltr.GetComponent<CharacterController>().enabled);
        Assert.True(gc.pltr.GetComponent<AudioSource>().enabled);
        Assert.Equal(Vector3.zero, gc.buttonExitFromVehicle.transform.localScale);
        // After exiting and one frame, touching the plane again must not board it.
        Engine.Frame();
        Trigger("Airplane", true);
        Assert.False(airplane.inAirplane);
    }

    [Fact]
    public void DevHelpersAndCounters()
    {
        Play();
        // The helpers give 11 Stone and 1 Arrow, MaxStats refills health, and AddEnergy(-5) leaves
        // 94–95. Scores must read 1000010 once AddMoney(10) and the P key have both acted.
        gc.AddMoney(10);
        gc.AddFreeResourses();
        gc.AddItems();
        Assert.Equal(11, Count(ItemType.Stone));
        Assert.Equal(1, Count(ItemType.Arrow));
        gc.playerData.healthCurrent = 10;
        gc.MaxStats();
        Assert.Equal(100, gc.playerData.healthCurrent);
        gc.AddEnergy(-5);
        Assert.InRange(gc.playerData.energyCurrent, 94, 95);
        Engine.Press(KeyCode.P);
        Engine.Frame();
        Assert.Equal(1000010, gc.scores);
        // Four AddBotCounter calls leave botCounter at 0 and CanMakeBot false.
        for (int i = 0; i < 4; i++)
        {
            gc.AddBotCounter();
        }
        Assert.Equal(0, gc.botCounter);
        Assert.False(gc.CanMakeBot());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LoadMenuKeepsTheMoney()
    {
        // Only money is set before a non-fresh start. LoadMenu writes 33 + 7 = 40, and a frame
        // later no GameController remains.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("money", 33);
        Start(fresh: false);
        gc.playerController.money += 7;
        gc.LoadMenu();
        Engine.Frame();
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
        Assert.True(GameController.Instance == null);
    }

    [Fact]
    public void AnEmptiedStackFreesItsBackpackPlace()
    {
        Play();
        int size = gc.playerData.InventorySize;
        // Two Meat take one backpack place. The third ConsumeItem fails on the empty stack, and
        // the place is freed.
        gc.LootTheItem(ItemType.Meat, 2);
        Assert.Equal(size + 1, gc.playerData.InventorySize);
        Assert.True(gc.ConsumeItem(ItemType.Meat));
        Assert.True(gc.ConsumeItem(ItemType.Meat));
        Assert.False(gc.ConsumeItem(ItemType.Meat));
        Assert.Equal(size, gc.playerData.InventorySize);
    }
}
