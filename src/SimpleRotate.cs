/*
 * Rocks the object about its local X axis with a sine-varying step each frame; a timeScale of 0
 * freezes it.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {

    public float range = 0.035f;
    public float speed = 1;

	void Update () {
        transform.Rotate(range * Mathf.Sin(Time.time * speed) * Time.timeScale, 0, 0, Space.Self);
	}
}
