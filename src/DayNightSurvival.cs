using UnityEngine;

/// <summary>
/// Time of day in degrees (0..360); passing 360 starts the next day.
/// </summary>
public class DayNightSurvival : MonoBehaviour
{
    public float offsetDayInGrad = 90;
    public float stime;
    public float dayLength = 600;

    void Update()
    {
        AddTime(Time.deltaTime / dayLength);
    }

    /// <summary>
    /// part is a share of a whole day, e.g. 0.5 is half a day.
    /// </summary>
    public void AddTime(float part)
    {
        stime += part * 360;
        if (stime >= 360)
        {
            stime -= 360;
            GameController.Instance.Day++;
        }
    }
}
