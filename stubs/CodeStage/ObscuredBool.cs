// Stand-in for the Anti-Cheat Toolkit (CodeStage): ObscuredBool, a bool kept obscured in memory.
// Written from the game's calls; not the vendor's code.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A bool stored as a number XOR-ed with a random key of its own: true is a random non-zero
    /// number, false is zero, so neither shows as a fixed byte in memory. Converts implicitly to and
    /// from bool; default(ObscuredBool) reads as false.
    /// </summary>
    [Serializable]
    public struct ObscuredBool
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredBool(bool value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenValue = (value ? ObscuredKey.Next() : 0) ^ cryptoKey;
        }

        private bool Value
        {
            get { return (hiddenValue ^ cryptoKey) != 0; }
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
