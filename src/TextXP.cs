/*
 * Shows XP as current/next-level text and fills ind with the progress made within the current
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextXP : MonoBehaviour {

    GameController gc;
    Text txt;
    public Image ind;

    void Awake()
    {
        gc = GameController.Instance;
        txt = GetComponent<Text>();
    }

	// Update is called once per frame
	void Update () {
        // With XP 150, a previous threshold of 100 and a next threshold of 200, the fill is 0.5.
        ind.fillAmount = (float)(gc.playerXP - gc.playerXPtogetLVLprev) / (float)(gc.playerXPtogetLVL - gc.playerXPtogetLVLprev);
        txt.text = gc.playerXP.ToString() + "/" + gc.playerXPtogetLVL.ToString();
    }
}
