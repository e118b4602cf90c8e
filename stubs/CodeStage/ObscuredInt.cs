// Stand-in for the Anti-Cheat Toolkit (CodeStage): ObscuredInt, an int kept obscured in memory.
// Written from the game's calls; not the vendor's code.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// An int stored XOR-ed with a random key of its own, so the plain number never sits in memory.
    /// Converts implicitly to and from int; default(ObscuredInt) reads as 0.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenValue = value ^ cryptoKey;
        }

        private int Value
        {
            get { return hiddenValue ^ cryptoKey; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.Value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.Value - 1);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }
}
