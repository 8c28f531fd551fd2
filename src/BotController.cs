using UnityEngine;

/// <summary>
/// An animal or bot; it dies at 0 health.
/// </summary>
public class BotController : MonoBehaviour
{
    public float HealthCurrent = 100;

    void Update()
    {
        if (HealthCurrent <= 0)
        {
            Destroy(gameObject);
        }
    }
}
