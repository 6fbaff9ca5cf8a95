// Small replacement for the Anti-Cheat Toolkit's obscured value types (CodeStage.AntiCheat.ObscuredTypes),
// not the toolkit itself: structs that keep their value XOR-ed with a per-instance key, so the
// number is not plain in memory. Not cryptography. The default struct (key 0, value 0) reads 0.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        static int s_Seed = Environment.TickCount;

        internal static int NextInt()
        {
            int k;
            do { k = Interlocked.Increment(ref s_Seed) * -1640531535; } while (k == 0);
            return k;
        }

        internal static long NextLong() => ((long)NextInt() << 32) ^ (uint)NextInt();
    }

    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
    {
        /// <summary>
        /// Unlike the Anti-Cheat Toolkit's ObscuredInt, this stub has no cheat detection. It keeps
        /// no decoy copy of the value, so a changed hiddenValue simply reads back as a different
        /// number.
        /// </summary>
        [SerializeField] int currentCryptoKey;
        [SerializeField] int hiddenValue;

        ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        int Value => hiddenValue ^ currentCryptoKey;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.Value;

        public bool Equals(ObscuredInt other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObscuredInt o ? Equals(o) : obj is int i && Value == i;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => Value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
    {
        [SerializeField] int currentCryptoKey;
        [SerializeField] int hiddenValue;

        ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        float Value => BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.Value;

        public bool Equals(ObscuredFloat other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj is ObscuredFloat o ? Equals(o) : obj is float f && Value.Equals(f);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => Value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IFormattable
    {
        [SerializeField] long currentCryptoKey;
        [SerializeField] long hiddenValue;

        ObscuredDouble(double value)
        {
            currentCryptoKey = ObscuredKeys.NextLong();
            hiddenValue = BitConverter.DoubleToInt64Bits(value) ^ currentCryptoKey;
        }

        double Value => BitConverter.Int64BitsToDouble(hiddenValue ^ currentCryptoKey);

        public static implicit operator ObscuredDouble(double value) => new ObscuredDouble(value);
        public static implicit operator double(ObscuredDouble value) => value.Value;

        public bool Equals(ObscuredDouble other) => Value.Equals(other.Value);
        public override bool Equals(object obj) => obj is ObscuredDouble o ? Equals(o) : obj is double d && Value.Equals(d);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => Value.ToString(format, provider);
    }
}
