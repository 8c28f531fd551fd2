// Stand-in for Unity's engine loop (UnityEngine), not the real engine: frames, scenes and host controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine;

public static class Engine
{
    internal const float Step = 0.02f;
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Object> doomed = new();
    internal static readonly HashSet<KeyCode> keys = new();
    internal static string nextScene;
    static readonly Dictionary<string, Action> scenes = new();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new();
    static readonly List<Routine> routines = new();
    static bool hold;
    static int frame;

    public static IReadOnlyList<GameObject> Objects => objects;
    public static readonly List<Exception> Errors = new();

    public static void AddScene(string name, Action build) => scenes[name] = build;
    public static void Press(KeyCode key) => keys.Add(key);

    public static void LoadScene(string name)
    {
        Time.timeScale = 1;
        keys.Clear();
        CrossPlatformInputManager.axes.Clear();
        Load(name);
    }

    static void Load(string name)
    {
        nextScene = null;
        doomed.Clear();
        routines.Clear();
        Kill(objects.ToList());
        hold = true;
        scenes[name]();
        hold = false;
        foreach (var g in objects.ToList()) Refresh(g, false);
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds / Step - 1e-3); i > 0; i--) Frame();
    }

    public static void Frame()
    {
        foreach (var m in Scripts().Where(m => m.on && m.enabled && !m.started)) { m.started = true; Call(m, "Start"); }
        // Here one FixedUpdate and one Rigidbody step run per frame, and none while timeScale is
        // 0. Unity instead runs as many fixed steps as elapsed scaled time needs, which can be
        // zero or several per frame.
        if (Time.timeScale > 0) { Each("FixedUpdate"); All<Rigidbody>().ForEach(r => r.Tick(Time.fixedDeltaTime)); }
        Each("Update");
        foreach (var r in routines.ToList()) Tick(r);
        Each("LateUpdate");
        foreach (var a in All<AudioSource>()) { a.left -= Step; a.shotLeft -= Step; }
        for (; doomed.Count > 0; doomed.RemoveAt(0)) Destroy(doomed[0]);
        if (nextScene != null) Load(nextScene);
        keys.Clear();
        Time.now += Time.deltaTime;
        frame++;
    }

    /// <summary>
    /// Trigger messages arise only when the host calls this, never from overlapping colliders as in
    /// Unity.
    /// </summary>
    public static void Trigger(GameObject a, GameObject b, bool enter)
    {
        Send(a, enter, b.GetComponent<Collider>());
        Send(b, enter, a.GetComponent<Collider>());
    }

    static void Send(GameObject g, bool enter, Collider other)
    {
        foreach (var m in g.comps.OfType<MonoBehaviour>().ToList())
            if (m.on) Call(m, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
    }

    internal static List<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToList();
    static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

    static void Each(string message)
    {
        foreach (var m in Scripts()) if (m.on && m.enabled && m.started) Call(m, message);
    }

    static void Call(MonoBehaviour m, string message, params object[] args)
    {
        var key = (m.GetType(), message);
        if (!messages.TryGetValue(key, out var method))
        {
            for (var t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(Any | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
            messages[key] = method;
        }
        if (method != null) Try(() => method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null), m, message);
    }

    static void Try(Action action, MonoBehaviour m, string where)
    {
        try { action(); }
        catch (Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine($"{e.GetType().Name} in {m.GetType().Name}.{where}: {e.Message}");
        }
    }

    internal static void Refresh(GameObject g, bool deep = true)
    {
        foreach (var c in g.comps.ToList()) Apply(c);
        if (deep) foreach (var k in g.tr.kids.ToList()) Refresh(k.gameObject);
    }

    internal static void Apply(Component c)
    {
        if (hold || !(c is MonoBehaviour m)) return;
        bool want = !m.Dead && m.go.activeInHierarchy;
        if (want == m.on) return;
        if (want && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
        m.on = want;
        Call(m, want ? "OnEnable" : "OnDisable");
    }

    static void Destroy(Object o)
    {
        if (o.Dead) return;
        if (o is Component c)
        {
            c.go.comps.Remove(c);
            Gone(c);
            c.dead = true;
            return;
        }
        var g = (GameObject)o;
        var all = new List<GameObject>();
        void Walk(GameObject x) { all.Add(x); x.tr.kids.ForEach(k => Walk(k.gameObject)); }
        Walk(g);
        g.tr.par?.kids.Remove(g.tr);
        Kill(all);
    }

    static void Kill(List<GameObject> all)
    {
        all.ForEach(g => objects.Remove(g));
        foreach (var g in all) g.comps.ToList().ForEach(Gone);
        all.ForEach(g => g.dead = true);
    }

    static void Gone(Component c)
    {
        routines.RemoveAll(r => r.owner == c);
        if (c is MonoBehaviour m && m.awoken)
        {
            if (m.on) Call(m, "OnDisable");
            m.on = false;
            Call(m, "OnDestroy");
        }
    }

    internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public int frame; }

    internal static void Resume(Routine r)
    {
        routines.Remove(r);
        if (!r.body.MoveNext()) return;
        r.until = Time.now + (r.body.Current is WaitForSeconds w ? w.seconds : 0) - 1e-6;
        r.frame = frame;
        routines.Add(r);
    }

    static void Tick(Routine r)
    {
        if (r.owner.Dead || !r.owner.go.activeInHierarchy) routines.Remove(r);
        else if (frame > r.frame && Time.now >= r.until) Try(() => Resume(r), r.owner, "coroutine");
    }

    internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
    {
        var src = original as GameObject ?? (original as Component).go;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        bool was = hold;
        hold = true;
        var root = Copy(src, null, map);
        hold = was;
        root.name += "(Clone)";
        foreach (var p in map) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
        if (position != null) { root.tr.position = position.Value; root.tr.rotation = rotation; }
        Refresh(root);
        return (T)map[original];
    }

    static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
    {
        var g = new GameObject(src.name) { tag = src.tag, active = src.active };
        map[src] = g;
        foreach (var c in src.comps) map[c] = c.GetType() == typeof(Transform) ? g.tr : g.Attach(c.GetType());
        g.tr.par = parent;
        parent?.kids.Add(g.tr);
        foreach (var k in src.tr.kids) Copy(k.gameObject, g.tr, map);
        return g;
    }

    internal static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        for (var t = from.GetType(); t != null; t = t.BaseType)
            foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serialized(f.FieldType))
                    f.SetValue(to, Dup(f.GetValue(from), map));
    }

    static bool Serialized(Type t) => t.IsValueType || t == typeof(string) || t.IsArray || IsList(t) || typeof(Object).IsAssignableFrom(t)
        || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

    static object Dup(object v, Dictionary<object, object> map)
    {
        switch (v)
        {
            case null or string: return v;
            case Object o: return map.TryGetValue(o, out var n) ? n : o;
            case Array a:
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Dup(a.GetValue(i), map), i);
                return arr;
            case IList l:
                var list = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) list.Add(Dup(e, map));
                return list;
        }
        if (v.GetType().IsValueType) return v;
        var copy = Activator.CreateInstance(v.GetType());
        CopyFields(v, copy, map);
        return copy;
    }
}

public static class Time
{
    internal static double now;
    public static float timeScale = 1;
    /// <summary>
    /// deltaTime is always 0.02 times timeScale here, not the measured frame time Unity reports.
    /// The unscaled and fixed steps stay 0.02, and fixedDeltaTime cannot be set.
    /// </summary>
    public static float deltaTime => Engine.Step * timeScale;
    public static float unscaledDeltaTime => Engine.Step;
    public static float fixedDeltaTime => Engine.Step;
    public static float time => (float)now;
}

public enum KeyCode { Space = 32, Escape = 27, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

public static class Input
{
    /// <summary>
    /// Only keys given to Engine.Press count, and only during the next frame. Unity's Input also
    /// offers GetKey for held keys, which is absent here.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public static class Application
{
    public static void LoadLevel(string name) => Engine.nextScene = name;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>
/// Values live in PlayerPrefs.txt in the working directory, one tab-separated line of key, type
/// name and value. Every Set or Delete rewrites the file at once, whereas Unity keeps them in its
/// platform store and writes on Save or quit.
/// </summary>
public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, object> store;

    static Dictionary<string, object> Store => store ??= File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 3))
        .ToDictionary(p => p[0], p => Convert.ChangeType(p[2], Type.GetType("System." + p[1]), CultureInfo.InvariantCulture)) : new();

    static T Get<T>(string key, T defaultValue) => Store.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
    static void Set(string key, object value) { Store[key] = value; Save(); }

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value);
    public static bool HasKey(string key) => Store.ContainsKey(key);
    public static void DeleteKey(string key) { Store.Remove(key); Save(); }
    public static void DeleteAll() { Store.Clear(); Save(); }

    public static void Save() => File.WriteAllLines(FileName,
        Store.Select(p => $"{p.Key}\t{p.Value.GetType().Name}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
}
