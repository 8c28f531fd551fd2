/*
 * Holds a target GameObject and an isActive flag, with no behaviour.
 */
using UnityEngine;

public class SetOff : MonoBehaviour {

    public GameObject setObject;
    public bool isActive;
}
