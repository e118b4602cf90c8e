// Stand-in for the Anti-Cheat Toolkit (CodeStage): the per-instance keys of the Obscured types.
// Written from the game's calls; not the vendor's code.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Hands out the random keys that each Obscured value mixes into what it stores.
    /// </summary>
    internal static class ObscuredKey
    {
        /// <summary>
        /// A fresh non-zero key. Thread-safe.
        /// </summary>
        internal static int Next()
        {
            int key = 0;
            while (key == 0)
            {
                key = Random.Shared.Next(int.MinValue, int.MaxValue);
            }
            return key;
        }
    }
}
