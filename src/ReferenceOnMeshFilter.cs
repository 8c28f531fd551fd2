/*
 * Holds a MeshFilter reference and four Vector3 offsets as Unity-serialized public fields.
 */
using UnityEngine;
public class ReferenceOnMeshFilter : MonoBehaviour
{
    public MeshFilter Mesh;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;
    public Vector3 offsetScale;
    public Vector3 buildOffset;
}
