/*
 * Runs scene "game" from standard input. Main registers the scenes, loads "game", runs one
 * Engine.Frame, then reads lines until input ends or a line is "quit". Each line is split into
 * words and handed to Do, which dispatches on the first word. A command that returns true gets one
 * more Engine.Frame. Find resolves object names, Click calls a public method by reflection with
 * arguments converted by Parse, and Show prints what is visible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// The start: loads scene "game" and plays it from commands typed one a line (see the README).
static class Program
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        GameScene.Register();
        Engine.LoadScene("game");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Quoted runs stay one word and lose their quotes, so `click Box Say "hello world"`
            // gives click, Box, Say and hello world.
            var a = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            // Blank lines and lines whose first word starts with # are skipped without a frame.
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            try
            {
                // Any exception from a command, including a missing word, is printed and skips
                // that line's frame, and reading goes on.
                if (Do(a)) Engine.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static bool Do(string[] a)
    {
        switch (a[0])
        {
            // Seconds are parsed with the invariant culture, so "0.5" works in any locale.
            // Returning false means Main adds no frame of its own.
            case "wait": Engine.Run(float.Parse(a[1], Inv)); return false;
            case "click": Click(Find(a[1]), a[2], a[3..]); return true;
            case "enter":
            // enter and exit share one call whose flag is true only for enter. The second object
            // defaults to FPSController, the player built in GameScene.
            case "exit": Engine.Trigger(Find(a[1]), Find(a.Length > 2 ? a[2] : "FPSController"), a[0] == "enter"); return true;
            // Key names are matched case-insensitively, so "space" gives KeyCode.Space.
            case "key": Engine.Press(Enum.Parse<KeyCode>(a[1], true)); return true;
            case "axis": CrossPlatformInputManager.SetAxis(a[1], float.Parse(a[2], Inv)); return true;
            case "move":
                Find(a[1]).transform.position = new Vector3(float.Parse(a[2], Inv), float.Parse(a[3], Inv), float.Parse(a[4], Inv));
                return true;
            case "show": Show(); return false;
            default: throw new Exception("unknown command " + a[0]);
        }
    }

    /// <summary>
    /// GameObject.Find is tried first, then an exact name match in Engine.Objects.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name)
        ?? throw new Exception("no object " + name);

    static void Click(GameObject g, string name, string[] args)
    {
        // The GameObject itself is tried before its components, and the first overload whose
        // arguments convert wins.
        var targets = new object[] { g }.Concat(g.GetComponents<Component>());
        foreach (var t in targets)
            foreach (var m in t.GetType().GetMethods().Where(m => m.Name == name))
            {
                var ps = m.GetParameters();
                // Skips overloads that take fewer arguments than given or need more than given. A
                // method (int a, int b = 2) accepts one or two words.
                if (args.Length > ps.Length || ps.Count(p => !p.IsOptional) > args.Length) continue;
                object[] values;
                try
                {
                    // A word that fails to convert only rejects this overload. Parameters with no
                    // word get their default values.
                    values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                // DoNotWrapExceptions lets the method's own exception message reach Main's error
                // line.
                var r = m.Invoke(t, BindingFlags.DoNotWrapExceptions, null, values, null);
                if (m.ReturnType != typeof(void)) Console.WriteLine(r ?? "null");
                return;
            }
        throw new Exception($"no method {name} with {args.Length} arguments on {g.name}");
    }

    /// <summary>
    /// Enums are parsed by name, ignoring case. Other types go through ChangeType with the
    /// invariant culture, so "2.5" gives 2.5f.
    /// </summary>
    static object Parse(string s, Type t) => t.IsEnum ? Enum.Parse(t, s, true) : Convert.ChangeType(s, t, Inv);

    /// <summary>
    /// Each channel has at most two decimals: (1, 0.5, 0, 1) prints "1 0.5 0 1".
    /// </summary>
    static string Rgba(Color c) => string.Join(" ", new[] { c.r, c.g, c.b, c.a }.Select(v => v.ToString("0.##", Inv)));

    /// <summary>
    /// An object counts as hidden when its own scale or any ancestor's scale is zero, which is how
    /// GameScene and Creator hide buttons.
    /// </summary>
    static bool Hidden(Transform t) => t != null && (t.localScale == Vector3.zero || Hidden(t.parent));

    static void Show()
    {
        Console.WriteLine("time scale: " + Time.timeScale.ToString(Inv));
        foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy && !Hidden(g.transform)))
        {
            if (g.CompareTag("Panel")) Console.WriteLine("panel " + g.name);
            var text = g.GetComponent<Text>();
            if (text && text.enabled) Console.WriteLine($"text {g.name}: \"{text.text}\"");
            var img = g.GetComponent<Image>();
            // A fill line appears only below 1, so full images print none. A color line appears
            // only for visible non-white colors.
            if (img && img.enabled && img.fillAmount < 1) Console.WriteLine($"fill {g.name}: {img.fillAmount.ToString("F2", Inv)}");
            if (img && img.enabled && img.sprite) Console.WriteLine($"image {g.name}: {img.sprite.name}");
            if (img && img.enabled && img.color.a > 0 && !img.color.Equals(Color.white)) Console.WriteLine($"color {g.name}: {Rgba(img.color)}");
            var button = g.GetComponent<Button>();
            if (button) Console.WriteLine($"button {g.name}: {Rgba(button.colors.normalColor)}");
            var bar = g.GetComponent<Scrollbar>();
            if (bar) Console.WriteLine($"scrollbar {g.name}: {bar.size.ToString(Inv)}");
            // Rotation is printed for UI objects and for SimpleRotate objects such as the buoy.
            if (g.transform is RectTransform || g.GetComponent<SimpleRotate>()) Console.WriteLine($"turn {g.name}: {g.transform.rotation.eulerAngles}");
            var snd = g.GetComponent<AudioSource>();
            if (snd && snd.isPlaying) Console.WriteLine("sound " + g.name);
            if (snd && snd.oneShot) Console.WriteLine($"sound {g.name}: {snd.oneShot.name}");
        }
    }
}
