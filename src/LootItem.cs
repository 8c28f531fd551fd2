using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pickup, water source, treasure or container; tells GameController when the player is in reach.
/// </summary>
public class LootItem : MonoBehaviour
{
    public ItemType type;
    public List<CraftingIngredient> whatToLoot;
    public int[] startCount;
    public float[] P;
    public bool IsWater;
    public bool IsMoneyTresure;
    public int money;
    public bool doDestroyObject = true;
    public bool isFinite = true;
    public int MaxSize;
    public int CurrenSize;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.ProcessLoot(GetComponent<Collider>(), true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.ProcessLoot(GetComponent<Collider>(), false);
        }
    }
}
