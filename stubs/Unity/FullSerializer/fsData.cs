// Stand-in for FullSerializer's fsData: one JSON value (null, bool, Int64, double, string, object or array) with deep equality.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FullSerializer
{
    public enum fsDataType { Array, Object, Double, Int64, Boolean, String, Null }

    public sealed class fsData
    {
        readonly object _value;
        public fsDataType Type { get; }
        public static readonly fsData Null = new fsData();

        public fsData() { Type = fsDataType.Null; }
        public fsData(bool boolean) { _value = boolean; Type = fsDataType.Boolean; }
        public fsData(double f) { _value = f; Type = fsDataType.Double; }
        public fsData(long i) { _value = i; Type = fsDataType.Int64; }
        public fsData(string str) { _value = str; Type = fsDataType.String; }
        public fsData(Dictionary<string, fsData> dict) { _value = dict; Type = fsDataType.Object; }
        public fsData(List<fsData> list) { _value = list; Type = fsDataType.Array; }

        public static fsData CreateDictionary() => new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal));

        public bool IsNull => Type == fsDataType.Null;
        public bool IsBool => Type == fsDataType.Boolean;
        public bool IsInt64 => Type == fsDataType.Int64;
        public bool IsDouble => Type == fsDataType.Double;
        public bool IsString => Type == fsDataType.String;
        public bool IsDictionary => Type == fsDataType.Object;
        public bool IsList => Type == fsDataType.Array;

        public bool AsBool => As<bool>(fsDataType.Boolean);
        public long AsInt64 => As<long>(fsDataType.Int64);
        public double AsDouble => As<double>(fsDataType.Double);
        public string AsString => As<string>(fsDataType.String);
        public Dictionary<string, fsData> AsDictionary => As<Dictionary<string, fsData>>(fsDataType.Object);
        public List<fsData> AsList => As<List<fsData>>(fsDataType.Array);

        T As<T>(fsDataType want)
        {
            if (Type != want) throw new InvalidCastException("Unable to cast <" + this + "> (with type = " + Type + ") to type " + want);
            return (T)_value;
        }

        public override string ToString() => fsJsonPrinter.CompressedJson(this);

        public override bool Equals(object obj) => Equals(obj as fsData);

        public bool Equals(fsData other)
        {
            if (other is null || Type != other.Type) return false;
            switch (Type)
            {
                case fsDataType.Object:
                    var a = AsDictionary; var b = other.AsDictionary;
                    return a.Count == b.Count && a.All(p => b.TryGetValue(p.Key, out var v) && Equals(p.Value, v));
                case fsDataType.Array: return AsList.SequenceEqual(other.AsList);
                default: return Equals(_value, other._value);
            }
        }

        public override int GetHashCode() => IsDictionary || IsList ? (int)Type : _value?.GetHashCode() ?? 0;

        public static bool operator ==(fsData a, fsData b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(fsData a, fsData b) => !(a == b);
    }
}
