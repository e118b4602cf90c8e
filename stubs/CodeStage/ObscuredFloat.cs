// Stand-in for the Anti-Cheat Toolkit (CodeStage): ObscuredFloat, a float kept obscured in memory.
// Written from the game's calls; not the vendor's code.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A float whose bit pattern is stored XOR-ed with a random key of its own, so the plain number
    /// never sits in memory. Converts implicitly to and from float; default(ObscuredFloat) reads as 0.
    /// Formattable, since the game passes it to string.Format with "{0:00}".
    /// </summary>
    [Serializable]
    public struct ObscuredFloat : IFormattable
    {
        private int cryptoKey;
        private int hiddenBits;

        private ObscuredFloat(float value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenBits = BitConverter.SingleToInt32Bits(value) ^ cryptoKey;
        }

        private float Value
        {
            get { return BitConverter.Int32BitsToSingle(hiddenBits ^ cryptoKey); }
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }
    }
}
