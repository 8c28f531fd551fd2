/*
 * Switches between above-water and underwater settings when the camera's height crosses WaterUp's
 * height. isUnder makes each switch run once per crossing. Going under shortens the far clip plane
 * and fog, uses a solid clear color, shows the oxygen bars and underwater object, swaps the
 * ambient sounds and can enable bloom and blur. Coming up reverses each of these.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class UnderwaterCamera : MonoBehaviour
{   
    public GameObject[] barOxygenObjects;
    public Color fogColorUnder;
    public Color fogColorOver;
    public bool isUnder;
    public GameObject WaterUp;
    public GameObject WaterDown;
    public AudioClip splash;
    public AudioSource seagull;
    public AudioSource[] waterBreeze;
    public GameObject underwaterobject;
    public bool NeedEffects;
    
    private Camera cam;
    private AudioSource waterSound;

    void Start()
    {
        waterSound = GetComponent<AudioSource>();
        // Falls back to the Camera on this object, though the far clip plane is set on
        // Camera.main.
        if (cam == null)
            cam = GetComponent<Camera>();

        if (underwaterobject != null)
            underwaterobject.SetActive(false);
    }

    void Update()
    {
        var newPos = transform.position;
        // At exactly the water height the camera counts as under; it counts as above only when
        // strictly higher, so the two branches never both run in one frame.
        if (newPos.y <= WaterUp.transform.position.y && !isUnder)
        {
            if (underwaterobject != null)
                underwaterobject.SetActive(true);

            Camera.main.farClipPlane = 25;
            WaterDown.SetActive(true);
            RenderSettings.fogColor = fogColorUnder;
            // Underwater fog ends at 20, inside the far clip distance of 25.
            RenderSettings.fogStartDistance = 0;
            RenderSettings.fogEndDistance = 20;
            cam.clearFlags = CameraClearFlags.SolidColor;
            isUnder = true;
            waterSound.Play();
            waterSound.PlayOneShot(splash, 0.6f);
            foreach (GameObject el in barOxygenObjects)
            {
                el.SetActive(true);
            }
            foreach (AudioSource a in waterBreeze)
            {
                a.Stop();
            }
            seagull.Stop();
            if (NeedEffects)
            {
                // With NeedEffects set, BloomOptimized and BlurOptimized must be on this
                // GameObject.
                GetComponent<BloomOptimized>().enabled = true;
                GetComponent<BlurOptimized>().enabled = true;
            }
        }
        newPos = transform.position;

        if (newPos.y > WaterUp.transform.position.y && isUnder)
        {
            if (underwaterobject != null)
                underwaterobject.SetActive(false);

            Camera.main.farClipPlane = 85;
            WaterDown.SetActive(false);
            RenderSettings.fogColor = fogColorOver;
            RenderSettings.fogStartDistance = 60;
            RenderSettings.fogEndDistance = 90;
            cam.clearFlags = CameraClearFlags.Skybox;
            isUnder = false;
            waterSound.Stop();
            waterSound.PlayOneShot(splash, 0.3f);
            foreach (GameObject el in barOxygenObjects)
            {
                el.SetActive(false);
            }
            foreach (AudioSource a in waterBreeze)
            {
                a.Play();
            }
            seagull.Play();
            if (NeedEffects)
            {
                GetComponent<BloomOptimized>().enabled = false;
                GetComponent<BlurOptimized>().enabled = false;
            }
        }
    }
}
