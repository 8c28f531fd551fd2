using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All item kinds and crafting recipes of the game.
/// </summary>
public class ItemsSetup : MonoBehaviour
{
    public static ItemsSetup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsSetup>();
            }
            return _instance;
        }
    }
    private static ItemsSetup _instance;
    public CraftingRecipe[] recipes;
    public List<ItemStats> items;
    public Dictionary<ItemType, ItemStats> itemsDictionary;

    void Awake()
    {
        itemsDictionary = new Dictionary<ItemType, ItemStats>();
        foreach (ItemStats item in items)
        {
            itemsDictionary.Add(item.type, item);
        }
    }

    /// <summary>
    /// The item type of a name as it was saved with ToString.
    /// </summary>
    public ItemType GetType(string name)
    {
        return (ItemType)Enum.Parse(typeof(ItemType), name);
    }
}
