/*
 * Hot-panel inventory that adds only Instance, which searches the scene again once the cached one
 * is destroyed.
 */
using UnityEngine;

public class InventoryHotPanel : Inventory
{
    public static InventoryHotPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryHotPanel>();
            }
            return _instance;
        }
    }
    private static InventoryHotPanel _instance;
}
