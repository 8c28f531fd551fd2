using System;
using UnityEngine;

/// <summary>
/// One item kind; buildMode 0 places a build freely, above 0 snaps it to the build grid.
/// </summary>
[Serializable]
public class ItemStats
{
    public ItemType type;
    public string itemName;
    public Sprite inventoryItemSprite;
    public GameObject prefab;
    public int buildMode;
}
