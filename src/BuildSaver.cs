/*
 * Maps placed build objects to their item types and keeps them in PlayerPrefs: "Builds" holds the
 * count, and "Build0", "Build1" and so on hold one line each. Start reads those lines,
 * instantiates each type's prefab from ItemsSetup at the saved position and rotation, and
 * registers it again through AddBuild. A later SaveAllBuilds therefore writes it again. Creator
 * adds builds when they are placed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Remembers the placed builds and rebuilds the saved ones on start.
/// </summary>
public class BuildSaver : MonoBehaviour
{
    public static BuildSaver Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BuildSaver>();
            }
            return _instance;
        }
    }
    private static BuildSaver _instance;

    Dictionary<GameObject, ItemType> builds = new Dictionary<GameObject, ItemType>();

    void Start()
    {
        for (int i = 0; i < PlayerPrefs.GetInt("Builds", 0); i++)
        {
            string[] s = PlayerPrefs.GetString("Build" + i).Split(' ');
            float[] f = new float[6];
            for (int j = 0; j < 6; j++)
            {
                // Words 1 to 6 are x y z rx ry rz. They are parsed with the invariant culture to
                // match the invariant writing below.
                f[j] = float.Parse(s[j + 1], CultureInfo.InvariantCulture);
            }
            ItemType type = ItemsSetup.Instance.GetType(s[0]);
            GameObject prefab = ItemsSetup.Instance.itemsDictionary[type].prefab;
            AddBuild(Instantiate(prefab, new Vector3(f[0], f[1], f[2]), Quaternion.Euler(f[3], f[4], f[5])), type);
        }
    }

    public void AddBuild(GameObject go, ItemType type)
    {
        // Assignment by key, so registering the same object twice keeps one entry.
        builds[go] = type;
    }

    public void ClearBuild(GameObject go)
    {
        builds.Remove(go);
    }

    /// <summary>
    /// Writes each build as "type x y z rx ry rz".
    /// </summary>
    public void SaveAllBuilds()
    {
        int i = 0;
        foreach (KeyValuePair<GameObject, ItemType> build in builds)
        {
            Vector3 p = build.Key.transform.position;
            Vector3 r = build.Key.transform.rotation.eulerAngles;
            // A campfire at (5, 0.5, -5) turned 90 degrees gives "Campfire 5 0.5 -5 0 90 0". Keys
            // are numbered from 0 in dictionary order.
            PlayerPrefs.SetString("Build" + i, FormattableString.Invariant($"{build.Value} {p.x} {p.y} {p.z} {r.x} {r.y} {r.z}"));
            i++;
        }
        // Only the first i keys are read back on the next start.
        PlayerPrefs.SetInt("Builds", i);
    }
}
