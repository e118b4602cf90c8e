// Stand-in for the Anti-Cheat Toolkit (CodeStage): the file that ObscuredPrefs keeps its values in.
// Written from the game's calls; not the vendor's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CodeStage.AntiCheat.Storage
{
    /// <summary>
    /// Reads and writes the saved entries of one folder. The file holds one entry a line: the key
    /// name and the value text, each XOR-ed with a fixed key and base64-ed, so neither shows in
    /// plain text.
    /// </summary>
    internal static class ObscuredFile
    {
        /// <summary>
        /// Name of the file inside the folder (Application.persistentDataPath).
        /// </summary>
        internal const string FileName = "ObscuredPrefs.dat";

        private static readonly byte[] fileKey = Encoding.UTF8.GetBytes("Dove-Feather-Merge");

        /// <summary>
        /// The entries saved in the folder; empty when there is no file yet. Lines that do not
        /// decode are skipped.
        /// </summary>
        internal static Dictionary<string, string> Read(string folder)
        {
            var entries = new Dictionary<string, string>();
            string path = Path.Combine(folder, FileName);
            if (!File.Exists(path))
            {
                return entries;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(' ');
                if (parts.Length != 2)
                {
                    continue;
                }
                try
                {
                    entries[Decode(parts[0])] = Decode(parts[1]);
                }
                catch (FormatException)
                {
                }
            }
            return entries;
        }

        /// <summary>
        /// Replaces the folder's file with the given entries, creating the folder if needed.
        /// </summary>
        internal static void Write(string folder, Dictionary<string, string> entries)
        {
            if (folder.Length > 0)
            {
                Directory.CreateDirectory(folder);
            }
            var text = new StringBuilder();
            foreach (KeyValuePair<string, string> entry in entries)
            {
                text.Append(Encode(entry.Key)).Append(' ').Append(Encode(entry.Value)).Append('\n');
            }
            string path = Path.Combine(folder, FileName);
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, text.ToString());
            File.Move(temporary, path, true);
        }

        private static string Encode(string plain)
        {
            return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(plain)));
        }

        private static string Decode(string coded)
        {
            return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(coded)));
        }

        private static byte[] Mix(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= (byte)(fileKey[i % fileKey.Length] + i * 31);
            }
            return bytes;
        }
    }
}
