/*
 * Writes GameController's player level into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLevel : MonoBehaviour {

    Text txt;

    void Awake()
    {
        txt = GetComponent<Text>();
    }

    void Update()
    {
        txt.text = GameController.Instance.playerLVL.ToString();
    }
}
