// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat (Anti-Cheat Toolkit): a float whose bits are kept XOR-ed with a random key in memory.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
    {
        // The default struct (key 0, hidden 0) holds 0f, like a default float.
        [UnityEngine.SerializeField] int currentCryptoKey;
        [UnityEngine.SerializeField] int hiddenValue;

        ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        float Value { get { return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }

        public static implicit operator float(ObscuredFloat value) { return value.Value; }

        public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }

        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }

        public override int GetHashCode() { return Value.GetHashCode(); }

        public override string ToString() { return Value.ToString(); }

        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }
}
