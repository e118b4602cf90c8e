// Stand-in for the Anti-Cheat Toolkit (CodeStage): ObscuredPrefs, the game's saved values.
// Written from the game's calls; not the vendor's code.
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.Storage;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Typed saved values (int, long, float, bool, Vector2, Color). They are read from the file
    /// under Application.persistentDataPath on first use, changed in memory by the setters and
    /// written back by Save(). When persistentDataPath names another folder than the one loaded,
    /// the values are loaded from the new folder (unsaved changes of the old one are dropped).
    /// A getter returns its default when the key is missing or was saved as another type.
    /// </summary>
    public static class ObscuredPrefs
    {
        private static readonly object gate = new object();
        private static string loadedFolder;
        private static Dictionary<string, string> entries;

        public static int GetInt(string key, int defaultValue = 0)
        {
            string text = Find(key, 'i');
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Put(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            string text = Find(key, 'l');
            return text == null ? defaultValue : long.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetLong(string key, long value)
        {
            Put(key, 'l', value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string text = Find(key, 'f');
            return text == null ? defaultValue : ParseFloat(text);
        }

        public static void SetFloat(string key, float value)
        {
            Put(key, 'f', FloatText(value));
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string text = Find(key, 'b');
            return text == null ? defaultValue : text == "1";
        }

        public static void SetBool(string key, bool value)
        {
            Put(key, 'b', value ? "1" : "0");
        }

        public static Vector2 GetVector2(string key, Vector2 defaultValue)
        {
            string text = Find(key, 'v');
            if (text == null)
            {
                return defaultValue;
            }
            string[] parts = text.Split(';');
            return new Vector2(ParseFloat(parts[0]), ParseFloat(parts[1]));
        }

        public static void SetVector2(string key, Vector2 value)
        {
            Put(key, 'v', FloatText(value.x) + ";" + FloatText(value.y));
        }

        // The game reads colours (Setting) but never saves one, so a read gives its default.
        public static Color GetColor(string key, Color defaultValue)
        {
            return defaultValue;
        }

        /// <summary>
        /// Writes every value to the file under Application.persistentDataPath.
        /// </summary>
        public static void Save()
        {
            lock (gate)
            {
                Dictionary<string, string> current = Load();
                ObscuredFile.Write(loadedFolder, current);
            }
        }

        /// <summary>
        /// The values of the folder persistentDataPath names now, loaded when it is not the one in
        /// memory. Call under the lock.
        /// </summary>
        private static Dictionary<string, string> Load()
        {
            string folder = Application.persistentDataPath ?? "";
            if (entries == null || folder != loadedFolder)
            {
                entries = ObscuredFile.Read(folder);
                loadedFolder = folder;
            }
            return entries;
        }

        /// <summary>
        /// The saved text of the key when it was saved with this type tag, else null.
        /// </summary>
        private static string Find(string key, char type)
        {
            lock (gate)
            {
                string stored;
                if (!Load().TryGetValue(key, out stored) || stored.Length < 2 || stored[0] != type)
                {
                    return null;
                }
                return stored.Substring(2);
            }
        }

        private static void Put(string key, char type, string text)
        {
            lock (gate)
            {
                Load()[key] = type + ":" + text;
            }
        }

        private static string FloatText(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static float ParseFloat(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
