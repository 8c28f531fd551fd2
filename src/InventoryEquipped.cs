/*
 * Holds one equipped item view. Adding an item destroys the views already held and parents the new
 * one into this panel's grid.
 */
using UnityEngine;

public class InventoryEquipped : Inventory
{
    public static InventoryEquipped Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryEquipped>();
            }
            return _instance;
        }
    }
    private static InventoryEquipped _instance;

    /// <summary>
    /// The given item becomes the one equipped item shown.
    /// </summary>
    public void AddItem(InventoryItem item)
    {
        foreach (InventoryItem old in itemsDictionary.Values)
        {
            Destroy(old.gameObject);
        }
        // Clearing now is needed because Destroy only takes effect at the end of the frame, and
        // Add throws if the new item's type is still a key.
        itemsDictionary.Clear();
        itemsDictionary.Add(item.type, item);
        item.transform.SetParent(gridLayoutGroup.transform, false);
    }
}
