// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Debug,
// Camera and Physics2D. The host sets Input each frame; logs, opened URLs and quit go to
// Engine.Events for the host to show. Written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Starts at a fixed step of 1/30 s; Unity measures deltaTime from each real frame and lets
        /// scripts only read it.
        /// </summary>
        public static float deltaTime = 1f / 30f;
        public static float timeScale = 1f;
        public static float time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool down, held, up;
        public static Vector3 mousePosition;
        public static int touchCount;

        /// <summary>
        /// Only button 0 is tracked, so other buttons always give false, unlike Unity, which
        /// reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The host's finger for the next frame: pressed this frame, held, or lifted.</summary>
        public static void SetMouse(Vector3 screenPosition, bool pressed, bool holding, bool released)
        {
            mousePosition = screenPosition;
            down = pressed; held = holding; up = released;
            touchCount = holding || pressed ? 1 : 0;
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void Clear()
        {
            keysDown.Clear();
            down = up = false;
            if (!held) touchCount = 0;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// These stay at 1080 by 1920 unless the host assigns them; Unity reports the real screen's
        /// size through read-only properties.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Always Android in this stub, whereas Unity returns the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Always a local-network connection here; Unity reports the device's current reachability,
        /// NotReachable included.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>Saved data lives here: $DOVE_DATA_PATH, or ~/.dovegame when it is unset.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DOVE_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dovegame");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Events.Add("quit");
        }
        public static void OpenURL(string url) { Engine.Events.Add("open url: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Events.Add("log: " + message); }
        public static void LogWarning(object message) { Engine.Events.Add("warning: " + message); }
        public static void LogError(object message) { Engine.Events.Add("error: " + message); }
    }

    /// <summary>An orthographic camera at the origin; orthographicSize is half the view's height in
    /// world units, and the width follows the screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                GameObject cam = Engine.SceneObjects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy);
                return cam == null ? null : cam.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / w + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, 0);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 p);
        internal abstract float Distance(Vector2 p);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Contains(Vector2 p) { return Distance(p) <= 0; }
        internal override float Distance(Vector2 p)
        {
            Vector2 c = transform.position;
            float dx = p.x - c.x, dy = p.y - c.y;
            return (float)Math.Sqrt(dx * dx + dy * dy) - radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Contains(Vector2 p) { return Distance(p) <= 0; }
        internal override float Distance(Vector2 p)
        {
            Vector2 c = transform.position;
            float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders()
        {
            return Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>());
        }

        /// <summary>The collider under a point; of several, the one created last (drawn on top).</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Colliders().LastOrDefault(c => c.Contains(point));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c => c.Distance(point) <= radius).ToArray();
        }
    }
}
