// Stand-in for Unity's UI (UnityEngine.UI): each part holds the values the game's scripts set,
// for the host to show; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
