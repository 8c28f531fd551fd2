using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message line with the image of the last looted item.
/// </summary>
public class LootJournal : MonoBehaviour
{
    public Image ImageRes;
    public Text text;

    public void AddText(string message, bool show)
    {
        text.text = message;
        if (show)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
