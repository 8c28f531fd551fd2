/*
 * One-shot trap: the first Animal- or Bot-tagged collider to enter gets its BotController health
 * set to zero. The trap then plays a sound, jumps and closes, and removes itself life seconds
 * later.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

    public float life = 10;
    public Transform p1;
    public Transform p2;

    bool isSprung;

    private void Update()
    {
        if (isSprung)
        {
            life -= Time.deltaTime;
            if (life < 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!isSprung)
        {
            if (col.CompareTag("Animal") || col.CompareTag("Bot"))
            {
                // Any collider with those tags must carry a BotController.
                col.GetComponent<BotController>().HealthCurrent = 0;

                // Expects a scene object named sndTrap with an AudioSource.
                GameObject.Find("sndTrap").GetComponent<AudioSource>().Play();
                GetComponent<Rigidbody>().AddForce(0, 60, 0);

                p1.Rotate(-90, 0, 0);
                p2.Rotate(90, 0, 0);

                // isSprung makes the trap fire only once.
                isSprung = true;
            }
        }
    }
}
