using UnityEngine;

/// <summary>
/// Cooking is possible while the player is at the fire.
/// </summary>
public class Campfire : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            SetCook(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            SetCook(false);
        }
    }

    void SetCook(bool on)
    {
        GameController.Instance.canCook = on;
        GameController.Instance.CookButton.SetActive(on);
    }
}
