/*
 * Flies a rigidbody airplane that the player boards by walking into its trigger. Boarding turns
 * off the player's character controller, gravity, head bob and audio, shows the exit button and
 * hands it this object. SetInCarFalse undoes this and starts a five-second wait before boarding is
 * possible again. FixedUpdate reads the input axes and, while boarded, steers one way on the
 * ground and another in the air, while Update keeps the player pinned to playerPlace.
 */
using UnityEngine;

public class VehicleAirplane : MonoBehaviour 
{
    Vector3 vdown = Vector3.down;

    public float timer;
    public bool inAirplane;
    public bool inAir;
    public float speed;
    public float speedRot;
    public Transform wheel;
    public Transform playerPlace;

    Rigidbody rb;
    Transform pltr;
    GameObject btn;

    float lerpSpeed;

    float h;
    float v;
    float acc;
    float acct;
    float throttle;
    float qe;

    void Awake()
    {
        lerpSpeed = 0.0025f;
        // Looks up scene objects by name, so ButtonExitFromVehicle and FPSController must exist
        // when the airplane wakes.
        btn = GameObject.Find("ButtonExitFromVehicle");
        pltr = GameObject.Find("FPSController").transform;
        rb = GetComponent<Rigidbody>();
    }

    public void SetInCarFalse()
    {
        timer = 5;

        inAirplane = false;
        pltr.GetComponent<Rigidbody>().useGravity = true;
        pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = true;
        pltr.GetComponent<CharacterController>().enabled = true;
        pltr.GetComponent<AudioSource>().enabled = true;
        // A zero scale hides the exit button while its GameObject stays active.
        btn.transform.localScale = Vector3.zero;

        // Keeps only the yaw, so the player stands upright after leaving.
        pltr.rotation = Quaternion.Euler(0, pltr.rotation.eulerAngles.y, 0);
    }

    void OnTriggerEnter(Collider col)
    {
        // timer is exactly 0 only after Update has counted down and clamped the five seconds set
        // on exit.
        if (col.CompareTag("Player") && timer == 0)
        {
            inAirplane = true;
            pltr.GetComponent<CharacterController>().enabled = false;
            pltr.GetComponent<AudioSource>().enabled = false;
            pltr.GetComponent<Rigidbody>().useGravity = false;
            pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = false;
            btn.transform.localScale = Vector3.one;
            pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
            btn.GetComponent<ButtonBoat>().boat = this.gameObject;
        }
    }

    void FixedUpdate()
    {
        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        acc = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Acc");
        qe = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("QE");

        // A ray of length 1 along the wheel's down direction decides ground contact; no hit means
        // airborne.
        if (Physics.Raycast(wheel.position, -wheel.up, 1f))
        {
            inAir = false;
        }
        else
        {
            inAir = true;
        }

        if (inAirplane)
        {
            if (inAir)
            {
                // In the air, pitch, roll and yaw are applied as direct rotations scaled by
                // speedRot and the fixed step.
                rb.drag = 3;

                if (Mathf.Abs(v) > 0.1f)
                {
                    transform.Rotate(speedRot * v * 0.75f * Time.fixedDeltaTime, 0, 0);
                }

                if (Mathf.Abs(h) > 0.1f)
                {
                    transform.Rotate(0, 0, speedRot * h * -2 * Time.fixedDeltaTime);
                }

                if (Mathf.Abs(qe) > 0.1f)
                {
                    transform.Rotate(0, speedRot * qe * 0.8f * Time.fixedDeltaTime, 0);
                }

                if (Mathf.Abs(acc) > 0.1f)
                {
                    // throttle ramps up one per second to a maximum of 5 and drains at a quarter
                    // that rate.
                    throttle +=Time.fixedDeltaTime;
                    if (throttle > 5)
                    {
                        throttle = 5;
                    }

                    // Holding acc for 2 s gives a throttle of 2 and an upward push of 2/4.5; from
                    // the cap of 5, draining back to zero takes 20 s.
                    rb.AddForce(transform.up * throttle / 4.5f);
                    transform.Rotate(speedRot * -0.011f * Time.fixedDeltaTime, 0, 0);
                }
                else
                {
                    throttle -= Time.fixedDeltaTime*0.25f;
                    if (throttle < 0)
                    {
                        throttle = 0;
                    }
                }


                // Airborne thrust is a base of half of speed plus up to speed more from throttle,
                // so full throttle gives 1.5 times speed.
                rb.AddForce(transform.forward * speed * 0.5f);
                rb.AddForce(transform.forward * speed * throttle / 5);
            }
            else
            {
                // On the ground, pitch comes from torque instead of direct rotation.
                rb.drag = 2.5f;

                if (Mathf.Abs(v) > 0.1f)
                {
                    rb.AddTorque(transform.right * speedRot * v * 0.002f);
                }

                if (Mathf.Abs(h) > 0.1f) 
                {
                    // Yaw scales with squared velocity, so the plane can't turn while standing
                    // still.
                    transform.Rotate(0, speedRot * h * 0.04f * rb.velocity.sqrMagnitude * Time.fixedDeltaTime, 0);
                }

                if (Mathf.Abs(acc) > 0.1f)
                {
                    throttle += Time.fixedDeltaTime;
                    if (throttle > 5)
                    {
                        throttle = 5;
                    }

                    // Ground lift grows with squared speed, so acc does little until the plane is
                    // rolling fast; the torque about the right axis pitches the plane while acc is
                    // held.
                    rb.AddForce(transform.up * rb.velocity.sqrMagnitude * 0.15f * acc);
                    rb.AddTorque(transform.right * speedRot * -0.07f);
                }
                else
                {
                    throttle -= Time.fixedDeltaTime*0.25f;
                    if (throttle < 0)
                    {
                        throttle = 0;
                    }
                }

                // On the ground there is no base thrust, so forward force is only speed times
                // throttle divided by 5.
                rb.AddForce(transform.forward * speed * throttle / 5);
            }
        }
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = 0;
        }

        if (inAirplane)
        {
            // The lerp factor Time.time times 0.0025 grows with play time and reaches 1 after 400
            // s, from then on matching playerPlace's rotation each frame.
            pltr.rotation = Quaternion.Lerp(pltr.rotation, playerPlace.rotation, Time.time * lerpSpeed);
            // Position is copied every frame, so the player rides along with the airplane.
            pltr.position = playerPlace.position;
        }
    }
}
