using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot view of one item stack: shows the item's sprite and count.
/// </summary>
public class InventoryItem : MonoBehaviour
{
    public ItemType type;
    public int count;
    public Inventory parentInventory;

    void Update()
    {
        GetComponent<Image>().sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
        GetComponentsInChildren<Text>()[0].text = count.ToString();
    }
}
