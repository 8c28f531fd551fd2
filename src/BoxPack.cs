/*
 * Box inventory, with a lazily found scene instance, that can set several stacks in one call.
 */
using UnityEngine;

public class BoxPack : Inventory
{
    public static BoxPack Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BoxPack>();
            }
            return _instance;
        }
    }
    private static BoxPack _instance;
    public LootItem loot;
    public int MaxSize;
    public int CurrentSize;

    public void UpdateItemCount(ItemType[] type, int[] count)
    {
        // The two arrays are paired by index, and each pair goes through the single-stack
        // UpdateItemCount.
        for (int i = 0; i < type.Length; i++)
        {
            UpdateItemCount(type[i], count[i]);
        }
    }
}
