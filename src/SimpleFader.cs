/*
 * Fades the attached Image toward transparent after StartFade, writing the color every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFader : MonoBehaviour {

    public float timer;
    public Color color = Color.white;
    public float speed = 1;

    Image img;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    /// <summary>
    /// timer doubles as the alpha, so StartFade(c, 1, 2) starts opaque and becomes clear after 0.5
    /// s.
    /// </summary>
    public void StartFade(Color c, float t = 1, float sp = 2)
    {
        color = c;
        timer = t;
        speed = sp;
    }
	void Update () {
        if (timer > 0)
        {
            timer -= Time.deltaTime * speed;
            color = new Color(color.r, color.g, color.b, timer);
        }
        else
        {
            timer = 0;
            color = Color.clear;
        }

        img.color = color;
    }
}
