/*
 * Lets the player sleep at a bed. Entering the trigger shows the sleep button and registers this
 * bed with GameController, and Sleeeep starts a six-second sequence. Update fades two black images
 * in and out over that time and advances the day-night cycle once while the screen is fully dark.
 * At the end it restores full health and energy and shows the controls again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sleeping : MonoBehaviour
{
    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;

    public float timer;

    bool hasTimed = false;

    float a;

    /// <summary>
    /// Pulls scene references from GameController, overwriting any set in the inspector.
    /// </summary>
    private void Awake()
    {
        timer = 0;
        daynight = GameController.Instance.daynight;
        textSleeping = GameController.Instance.textSleeping;
        faderBlack1 = GameController.Instance.faderBlack1;
        faderBlack2 = GameController.Instance.faderBlack2;
    }

    public void Sleeeep()
    {
        timer = 6.0f;
        textSleeping.SetActive(true);
        GameController.Instance.HideJOY();
        GameController.Instance.btnSleep.SetActive(false);
        hasTimed = true;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.btnSleep.SetActive(true);
            GameController.Instance.bbed = this;            
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.btnSleep.SetActive(false);
            GameController.Instance.bbed = null;
        }
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;

            // a is |timer - 3| - 1 clamped to 0..1, and alpha is 1 - a. At timer 4.5 alpha is 0.5,
            // between 4 and 2 the screen is fully black, and at 1.5 alpha is 0.5 again.
            a = Mathf.Abs(timer - 3) - 1;
            if (a > 1)
            {
                a = 1;
            }
            else if (a < 0)
            {
                a = 0;
                // hasTimed makes AddTime run only once per sleep, on the first fully dark frame.
                if (hasTimed)
                {
                    daynight.AddTime(0.3f);
                    hasTimed = false;
                }
            }
            faderBlack1.color = new Color(0, 0, 0, 1 - a);
            faderBlack2.color = new Color(0, 0, 0, 1 - a);

            if (timer <= 0)
            {
                timer = 0;
                GameController.Instance.playerData.healthCurrent = GameController.Instance.playerData.healthMax;
                GameController.Instance.playerData.energyCurrent = GameController.Instance.playerData.energyMax;
                GameController.Instance.ShowJOY();
                textSleeping.SetActive(false);
            }
        }
    }
}
