/*
 * Box-panel inventory with a scene instance that is found on first use. It can copy every backpack
 * stack into this inventory.
 */
using UnityEngine;

public class InventoryBackpackBox : Inventory
{
    public static InventoryBackpackBox Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryBackpackBox>();
            }
            return _instance;
        }
    }
    private static InventoryBackpackBox _instance;

    /// <summary>
    /// Shows every backpack stack beside the open box.
    /// </summary>
    public void GatherAllitem()
    {
        // Each backpack stack passes its type and count to this inventory's own UpdateItemCount.
        foreach (InventoryItem item in InventoryBackpack.Instance.itemsDictionary.Values)
        {
            UpdateItemCount(item.type, item.count);
        }
    }
}
