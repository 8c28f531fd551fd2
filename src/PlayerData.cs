/*
 * Keeps the player's health, energy, fulness and warmth with their limits, and shows them on four
 * HUD bars. The Change methods clamp each stat into 0..max, while ChangeMaxStats moves the limits
 * without clamping current values. During play, each UpdateStats call drains one fixed step. A
 * health drop since the previous step starts a red fade. At zero health the lose screen shows, the
 * joystick hides, time stops and the player controller goes inactive.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's stats; they run down with time and feed the HUD bars.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public float healthCurrent = 100;
    public float healthMax = 100;
    public float energyCurrent = 100;
    public float energyMax = 100;
    public float fulnessCurrent = 100;
    public float fulnessMax = 100;
    public float warmcurrent = 100;
    public float lastHealth = 100;
    public float WarmResistance = 1;
    public int travelLevel = 1;
    public int[] counterGathered = new int[Enum.GetValues(typeof(ItemType)).Length];
    public int InventorySize;
    public int InventoryMaxSize = 24;
    public GameState gameState;
    public RecList recList;

    [Header("Per second")]
    public float fulnessLoss = 0.2f;
    public float energyLoss = 0.1f;
    public float warmLoss = 0.1f;
    public float healthLoss = 1f;

    [Header("HUD")]
    public StatBar healthBar;
    public StatBar energyBar;
    public StatBar fulnessBar;
    public StatBar warmBar;

    /// <summary>
    /// Unlike the other limits, warmth's maximum is private and changes only through
    /// ChangeMaxStats.
    /// </summary>
    float warmMax = 100;

    public void ChangeHealth(float amount)
    {
        healthCurrent = Mathf.Clamp(healthCurrent + amount, 0, healthMax);
    }

    public void ChangeEnergy(float amount)
    {
        energyCurrent = Mathf.Clamp(energyCurrent + amount, 0, energyMax);
    }

    public void ChangeFulness(float amount)
    {
        fulnessCurrent = Mathf.Clamp(fulnessCurrent + amount, 0, fulnessMax);
    }

    /// <summary>
    /// The player has no oxygen or water stats, so those amounts change nothing.
    /// </summary>
    public void ChangeStats(float healing, float energy, float fulness, float oxygen, float water)
    {
        ChangeHealth(healing);
        ChangeEnergy(energy);
        ChangeFulness(fulness);
    }

    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, int bagSlots)
    {
        healthMax += health;
        energyMax += energy;
        warmMax += warm;
        // Warmth loss is divided by WarmResistance, so a warmCoaf of 2 halves the rate at which
        // warmth falls.
        WarmResistance *= warmCoaf;
        InventoryMaxSize += bagSlots;
    }

    /// <summary>
    /// One fixed step: fulness, energy and warmth run down, health falls while one is empty, and
    /// at 0 health the game is lost (the mirror of GameController.NewLife).
    /// </summary>
    public void UpdateStats()
    {
        if (gameState != GameState.Play)
        {
            return;
        }
        // Losses are per second and scaled by the fixed step: with fulnessLoss 0.2 and a 0.02 s
        // step, fulness drops 0.004 per call.
        float dt = Time.fixedDeltaTime;
        ChangeFulness(-fulnessLoss * dt);
        ChangeEnergy(-energyLoss * dt);
        warmcurrent = Mathf.Clamp(warmcurrent - warmLoss * dt / WarmResistance, 0, warmMax);
        // Health drains at healthLoss per second while any one of the three stats is at zero.
        if (fulnessCurrent <= 0 || energyCurrent <= 0 || warmcurrent <= 0)
        {
            ChangeHealth(-healthLoss * dt);
        }
        SetBar(healthBar, healthCurrent, healthMax);
        SetBar(energyBar, energyCurrent, energyMax);
        SetBar(fulnessBar, fulnessCurrent, fulnessMax);
        SetBar(warmBar, warmcurrent, warmMax);

        GameController gc = GameController.Instance;
        // Comparing with lastHealth starts the red fade on every step in which health keeps
        // falling.
        if (healthCurrent < lastHealth)
        {
            gc.simpleFader.StartFade(Color.red);
        }
        lastHealth = healthCurrent;
        if (healthCurrent <= 0)
        {
            gc.ScreenLose.SetActive(true);
            gc.HideJOY();
            Time.timeScale = 0f;
            gc.playerController.isActive = false;
        }
    }

    void SetBar(StatBar bar, float current, float max)
    {
        // Bars get whole numbers by truncation, so 99.9 health shows as 99.
        bar.SetMax((int)max);
        bar.SetCurrent((int)current);
    }
}
