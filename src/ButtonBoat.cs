using UnityEngine;

/// <summary>
/// Exit button of the boarded vehicle.
/// </summary>
public class ButtonBoat : MonoBehaviour
{
    public GameObject boat;

    public void ExitVehicle()
    {
        boat.GetComponent<VehicleAirplane>().SetInCarFalse();
    }
}
