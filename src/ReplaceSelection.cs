/*
 * Empty component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ReplaceSelection : MonoBehaviour 
{
}
