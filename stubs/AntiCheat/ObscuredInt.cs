// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (Anti-Cheat Toolkit): an int kept XOR-ed with a random key in memory.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
    {
        // The default struct (key 0, hidden 0) holds 0, like a default int.
        [UnityEngine.SerializeField] int currentCryptoKey;
        [UnityEngine.SerializeField] int hiddenValue;

        ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        /// <summary>
        /// Reading only undoes the XOR. Unlike the toolkit's ObscuredInt, nothing here checks for
        /// tampering or reports to ObscuredCheatingDetector.
        /// </summary>
        int Value { get { return hiddenValue ^ currentCryptoKey; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

        public static implicit operator int(ObscuredInt value) { return value.Value; }

        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.Value + 1); }

        public bool Equals(ObscuredInt other) { return Value == other.Value; }

        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }

        public override int GetHashCode() { return Value.GetHashCode(); }

        public override string ToString() { return Value.ToString(); }

        public string ToString(string format) { return Value.ToString(format); }

        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }
}
