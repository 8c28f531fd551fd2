/*
 * Each frame fills the durability bar and percent text from the weapon controller's current
 * weapon.
 */
using UnityEngine;

/// <summary>
/// Shows the current weapon's durability; bare hands show full.
/// </summary>
public class WeaponsStrenght : MonoBehaviour
{
    public static WeaponsStrenght Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WeaponsStrenght>();
            }
            return _instance;
        }
    }
    private static WeaponsStrenght _instance;
    public ScreenItem screenItem;

    void Update()
    {
        Weapon weapon = GameController.Instance.weaponController.currentWeapon;
        // A weapon at 30 of 120 durability gives part 0.25, a quarter-filled bar and the text 25%.
        float part = weapon == null ? 1 : weapon.Durability / weapon.DurabilityMax;
        screenItem.FillArea.fillAmount = part;
        screenItem.PercentText.text = Mathf.Round(part * 100) + "%";
    }
}
