using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid of item stacks: one slot view (made from itemPrefab) per item type.
/// </summary>
public class Inventory : MonoBehaviour
{
    public GameObject itemPrefab;
    public GridLayoutGroup gridLayoutGroup;
    public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem>();

    /// <summary>
    /// count is the new stack size; 0 or less removes the stack.
    /// </summary>
    public void UpdateItemCount(ItemType type, int count)
    {
        if (count <= 0)
        {
            RemoveItem(type, true);
            return;
        }
        InventoryItem item;
        if (!itemsDictionary.TryGetValue(type, out item))
        {
            item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
            item.name = type.ToString();
            item.type = type;
            item.parentInventory = this;
            item.transform.SetParent(gridLayoutGroup.transform, false);
            itemsDictionary.Add(type, item);
        }
        item.count = count;
    }

    /// <summary>
    /// Takes one unit, or the whole stack; an emptied stack loses its view.
    /// </summary>
    public virtual void RemoveItem(ItemType type, bool removeTotally = false)
    {
        InventoryItem item;
        if (itemsDictionary.TryGetValue(type, out item))
        {
            item.count = removeTotally ? 0 : item.count - 1;
            if (item.count <= 0)
            {
                itemsDictionary.Remove(type);
                Destroy(item.gameObject);
            }
        }
    }
}
