/*
 * Chooses the current weapon from the weapons array by item type. It can close the inventory and
 * box panels, then unpause play.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public Weapon[] weapons;
    public GameObject BoxPanel;
    public GameObject playingPanel;
    public Weapon currentWeapon;

    /// <summary>
    /// An item with no weapon entry leaves no current weapon.
    /// </summary>
    public void ChangeWeaponTo(ItemType type, bool closeInventory)
    {
        currentWeapon = null;
        // The loop does not stop at a match, so when types repeat the last matching entry wins.
        foreach (Weapon weapon in weapons)
        {
            if (weapon.type == type)
            {
                currentWeapon = weapon;
            }
        }
        if (closeInventory)
        {
            CloseInventory();
        }
    }

    public void CloseInventory()
    {
        GameController.Instance.inventorypanel.SetActive(false);
        BoxPanel.SetActive(false);
        playingPanel.SetActive(true);
        GameController.Instance.SetPause(false);
    }
}
