// Stand-in for the Anti-Cheat Toolkit (CodeStage): ObscuredLong, a long kept obscured in memory.
// Written from the game's calls; not the vendor's code.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A long stored XOR-ed with a random key of its own, so the plain number never sits in memory.
    /// Converts implicitly to and from long; default(ObscuredLong) reads as 0.
    /// </summary>
    [Serializable]
    public struct ObscuredLong
    {
        private long cryptoKey;
        private long hiddenValue;

        private ObscuredLong(long value)
        {
            cryptoKey = ((long)ObscuredKey.Next() << 32) ^ (uint)ObscuredKey.Next();
            hiddenValue = value ^ cryptoKey;
        }

        private long Value
        {
            get { return hiddenValue ^ cryptoKey; }
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
