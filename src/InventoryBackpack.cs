using UnityEngine;

public class InventoryBackpack : Inventory
{
    public static InventoryBackpack Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryBackpack>();
            }
            return _instance;
        }
    }
    private static InventoryBackpack _instance;

    /// <summary>
    /// An emptied stack frees its place, so PlayerData.InventorySize stays the number of stacks.
    /// </summary>
    public override void RemoveItem(ItemType type, bool removeTotally = false)
    {
        int stacks = itemsDictionary.Count;
        base.RemoveItem(type, removeTotally);
        if (itemsDictionary.Count < stacks)
        {
            GameController.Instance.playerData.InventorySize--;
        }
    }
}
