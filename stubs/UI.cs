// Stand-in for Unity's UI (UnityEngine.UI and two placeholders), not the real engine: plain data.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField] float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    /// <summary>
    /// There is no onClick event, so unlike Unity's Button it cannot run a handler.
    /// </summary>
    public class Button : Behaviour
    {
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
    }

    public class Scrollbar : Behaviour
    {
        public float size = 0.2f;
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement { }
}
