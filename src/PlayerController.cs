using UnityEngine;

/// <summary>
/// The player; keeps the money of the save and tells GameController which trees are in reach.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public PlayerData playerData;
    public bool isActive = true;
    public int money;

    void Awake()
    {
        money = PlayerPrefs.GetInt("money", 0);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Tree"))
        {
            GameController.Instance.ProcessTree(col, true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Tree"))
        {
            GameController.Instance.ProcessTree(col, false);
        }
    }
}
