// Stand-in for Unity's engine (UnityEngine), not the real engine: just enough for the game's scripts to run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool dead;
    public virtual string name { get; set; }
    internal virtual bool Dead => dead;

    public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => Engine.Clone(original, position, rotation);
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();

    public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
}

public class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal Transform tr;
    internal bool active = true;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        tr = new Transform { go = this };
        comps.Add(tr);
        Engine.objects.Add(this);
    }

    public Transform transform => tr;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.par == null || tr.par.gameObject.activeInHierarchy);
    public bool CompareTag(string t) => tag == t;

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public void SetActive(bool value) { active = value; Engine.Refresh(this); }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) == null) AddComponent(r.type);
        var c = Attach(type);
        Engine.Apply(c);
        return c;
    }

    internal Component Attach(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.go = this;
        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.GetValue(c) == null && (f.FieldType.IsArray || Engine.IsList(f.FieldType)))
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        if (c is Transform t)
        {
            Engine.CopyFields(tr, t, null);
            t.par = tr.par;
            t.kids = tr.kids;
            t.kids.ForEach(k => k.par = t);
            if (t.par != null) t.par.kids[t.par.kids.IndexOf(tr)] = t;
            comps[0] = tr = t;
        }
        else comps.Add(c);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0]
        : comps.OfType<T>().Concat(tr.kids.SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go.tr;
    public string tag { get => go.tag; set => go.tag = value; }
    public override string name { get => go.name; set => go.name = value; }
    internal override bool Dead => dead || go.dead;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    public bool CompareTag(string t) => go.tag == t;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, on, started;

    /// <summary>
    /// Returns nothing and has no StopCoroutine counterpart, unlike Unity, which returns a
    /// Coroutine handle.
    /// </summary>
    public void StartCoroutine(string methodName)
    {
        var m = GetType().GetMethod(methodName, Engine.Any);
        StartCoroutine((IEnumerator)m.Invoke(this, null));
    }

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public enum Space { World, Self }

public class Transform : Component
{
    internal Transform par;
    internal List<Transform> kids = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// Parent scale is ignored here: position is the parent's position plus the rotated local
    /// position, while Unity also applies the parents' localScale.
    /// </summary>
    public Vector3 position
    {
        get => par == null ? localPosition : par.position + par.rotation * localPosition;
        set => localPosition = par == null ? value : Quaternion.Inverse(par.rotation) * (value - par.position);
    }

    public Quaternion rotation
    {
        get => par == null ? localRotation : par.rotation * localRotation;
        set => localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Transform parent { get => par; set => SetParent(value); }
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        Vector3 pos = position;
        Quaternion rot = rotation;
        par?.kids.Remove(this);
        par = p;
        p?.kids.Add(this);
        if (worldPositionStays) { position = pos; rotation = rot; }
        Engine.Refresh(go);
    }

    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        var q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self) localRotation *= q;
        else rotation = q * rotation;
    }
}

public class RectTransform : Transform { }

public enum CameraClearFlags { Skybox = 1, SolidColor }

public class Camera : Behaviour
{
    public float farClipPlane = 1000;
    public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
    /// <summary>
    /// Falls back to any enabled camera, preferring one tagged MainCamera. Unity's Camera.main
    /// returns only a MainCamera-tagged camera, else null.
    /// </summary>
    public static Camera main => Engine.All<Camera>().Where(c => c.enabled).OrderBy(c => c.CompareTag("MainCamera") ? 0 : 1).FirstOrDefault();
}

public static class RenderSettings
{
    public static Color fogColor = Color.gray;
    public static float fogStartDistance, fogEndDistance = 300;
}

public class AudioClip : Object { public float length = 1; }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    internal float left, shotLeft;
    AudioClip shot;
    public bool isPlaying => left > 0;
    public AudioClip oneShot => shotLeft > 0 ? shot : null;

    /// <summary>
    /// No sound plays here. isPlaying just lasts clip.length seconds, 1 without a clip and forever
    /// when looping, counted down by Engine.Frame.
    /// </summary>
    public void Play() { if (enabled && go.activeInHierarchy) left = loop ? float.PositiveInfinity : clip ? clip.length : 1; }
    public void Stop() => left = 0;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { shot = clip; shotLeft = clip ? clip.length : 1; }
}

public class MeshFilter : Component { }
public class Canvas : Behaviour { }
public class Sprite : Object { }

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class HideInInspector : Attribute { }
public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    public readonly Type type;
    public RequireComponent(Type type) => this.type = type;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 right => new(1, 0, 0);

    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new(0, 0, 0, 1);

    /// <summary>
    /// Takes radians and is internal, whereas Unity's public AngleAxis takes degrees.
    /// </summary>
    internal static Quaternion AngleAxis(float radians, Vector3 axis)
    {
        axis = axis.normalized * MathF.Sin(radians / 2);
        return new(axis.x, axis.y, axis.z, MathF.Cos(radians / 2));
    }

    public static Quaternion Euler(float x, float y, float z)
        => AngleAxis(y * Mathf.Deg2Rad, Vector3.up) * AngleAxis(x * Mathf.Deg2Rad, Vector3.right) * AngleAxis(z * Mathf.Deg2Rad, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles
    {
        get
        {
            double sx = 2.0 * (w * x - y * z);
            float ax = Deg(Math.Asin(Math.Clamp(sx, -1, 1)));
            return Math.Abs(sx) > 0.99999
                ? new(ax, Deg(Math.Atan2(2.0 * (w * y - x * z), 1 - 2.0 * (y * y + z * z))), 0)
                : new(ax, Deg(Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y))), Deg(Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z))));
        }
    }

    /// <summary>
    /// Angles are rounded to 0.001 degree and wrapped into [0, 360), while Unity does not round
    /// them.
    /// </summary>
    static float Deg(double radians)
    {
        double d = Math.Round(radians * 180 / Math.PI, 3);
        return (float)((d % 360 + 360) % 360);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new(r.x, r.y, r.z);
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
        var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
        float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new(q.x / n, q.y / n, q.z / n, q.w / n);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new(1, 1, 1);
    public static Color black => new(0, 0, 0);
    public static Color gray => new(0.5f, 0.5f, 0.5f);
    public static Color red => new(1, 0, 0);
    public static Color clear => new(0, 0, 0, 0);
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180;
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Abs(float f) => Math.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Round(float f) => MathF.Round(f);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0, 1);
}

public static class Random
{
    static System.Random rng = new();
    public static void InitState(int seed) => rng = new System.Random(seed);
    public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    /// <summary>
    /// Never returns max, while Unity's float Range includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
}
