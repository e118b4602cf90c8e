// Stand-in for the Unity engine's media parts: sprites, textures, renderers, Animator,
// AudioSource and the immediate-mode GUI. There is no renderer and no sound device: each part
// holds the values the game's scripts set, for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>Holds parameters. An animation event that the object's entry animation would send
    /// can be set by the scene: enableEvent is sent enableEventDelay seconds after each activation.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string lastTrigger;
        public string enableEvent;
        public float enableEventDelay;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { lastTrigger = name; }
        public void Stop() { }
        public void Rebind() { bools.Clear(); lastTrigger = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin;
        public static Color color;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public enum EventType { Layout, Repaint }

    /// <summary>The GUI event that OnGUI is handling: the player loop sends a layout and a repaint
    /// event each frame.</summary>
    public class Event
    {
        public static Event current;
        public EventType type;
    }
}
