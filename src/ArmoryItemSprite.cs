using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD slot of a worn clothes item.
/// </summary>
public class ArmoryItemSprite : MonoBehaviour
{
    public Image SlotImage;
    public ItemType Type;
}
