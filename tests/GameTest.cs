using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts scene "game" as the program does; each test plays on from there.
/// </summary>
public abstract class GameTest
{
    protected GameController gc;

    protected void Start(bool fresh = true)
    {
        if (fresh)
        {
            PlayerPrefs.DeleteAll();
        }
        Engine.Errors.Clear();
        GameScene.Register();
        Engine.LoadScene("game");
        Engine.Frame();
        gc = GameController.Instance;
    }

    /// <summary>
    /// A fresh game with the intro closed.
    /// </summary>
    protected void Play()
    {
        Start();
        gc.SwitchIntro(false);
        Engine.Frame();
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    protected static void Trigger(string name, bool enter, string other = "FPSController")
    {
        Engine.Trigger(Find(name), Find(other), enter);
    }

    protected static int Count(ItemType type)
    {
        InventoryItem item;
        return InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out item) ? item.count : 0;
    }
}
