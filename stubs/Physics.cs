// Stand-in for Unity's physics (UnityEngine), not the real engine: box colliders, rays, simple bodies.
using System;

namespace UnityEngine;

/// <summary>
/// Every collider here is an axis-aligned box built from center and size, ignoring the transform's
/// rotation and scale, unlike Unity's shaped, oriented colliders.
/// </summary>
public class Collider : Component
{
    public bool enabled = true, isTrigger;
    public Vector3 center, size = Vector3.one;
    internal Vector3 Min => transform.position + center - size / 2;
    internal Vector3 Max => transform.position + center + size / 2;
}

public class CharacterController : Collider { }

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public Collider collider;
    public Transform transform => collider.transform;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        => Raycast(origin, direction, out _, maxDistance);

    /// <summary>
    /// Triggers are never hit here, while Unity's raycasts hit them by default.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        => Cast(origin, direction, out hitInfo, maxDistance, null);

    internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, Transform skip)
    {
        hit = default;
        direction = direction.normalized;
        foreach (var c in Engine.All<Collider>())
            if (c.enabled && !c.isTrigger && !Within(c.transform, skip) && Hit(c, origin, direction, out float t) && t <= maxDistance)
            {
                maxDistance = t;
                hit = new RaycastHit { point = origin + direction * t, distance = t, collider = c };
            }
        return hit.collider != null;
    }

    static bool Within(Transform t, Transform root) => t != null && (t == root || Within(t.parent, root));

    static bool Hit(Collider c, Vector3 o, Vector3 d, out float near)
    {
        Vector3 lo = c.Min, hi = c.Max;
        float far = float.PositiveInfinity;
        bool inside = true;
        near = 0;
        for (int i = 0; i < 3; i++)
        {
            inside &= o[i] > lo[i] && o[i] < hi[i];
            if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
            float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
        }
        return !inside && near <= far;
    }
}

public class Rigidbody : Component
{
    public float mass = 1, drag, angularDrag = 0.05f;
    public bool useGravity = true, isKinematic;
    public Vector3 velocity, angularVelocity;
    Vector3 force, torque;

    public void AddForce(Vector3 f) => force += f;
    public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
    public void AddTorque(Vector3 t) => torque += t;

    internal void Tick(float dt)
    {
        Vector3 f = force / mass, t = torque / mass, start = transform.position;
        force = torque = Vector3.zero;
        if (isKinematic) return;
        // Gravity is fixed at (0, -9.81, 0), and the only contact is resting on a collider below,
        // unlike Unity's bodies, which collide in all directions.
        velocity = (velocity + (f + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt) * Math.Max(0, 1 - drag * dt);
        angularVelocity = (angularVelocity + t * dt) * Math.Max(0, 1 - angularDrag * dt);
        transform.position = start + velocity * dt;
        var own = GetComponent<Collider>();
        float bottom = own ? own.Min.y : transform.position.y;
        if (Physics.Cast(start, Vector3.down, out var hit, float.PositiveInfinity, transform) && bottom < hit.point.y)
        {
            // Resting on the collider below, which keeps the body from tipping over.
            transform.position += new Vector3(0, hit.point.y - bottom, 0);
            velocity.y = Math.Max(velocity.y, 0);
            angularVelocity = new Vector3(0, angularVelocity.y, 0);
        }
        if (angularVelocity.magnitude > 0) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt, angularVelocity) * transform.rotation;
    }
}
