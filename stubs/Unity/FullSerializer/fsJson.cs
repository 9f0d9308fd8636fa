// Stand-in for FullSerializer's fsJsonParser, fsJsonPrinter and [fsObject]; the JSON text work is done by Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsObjectAttribute : Attribute { }

    public static class fsJsonParser
    {
        /// <summary>
        /// Bad JSON throws FormatException here, unlike FullSerializer's fsJsonParser.Parse, which
        /// reports failure through an fsResult and an out parameter.
        /// </summary>
        public static fsData Parse(string input)
        {
            using var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None };
            var data = From(JToken.ReadFrom(reader));
            if (reader.Read()) throw new FormatException("fsJsonParser: text after the JSON value");
            return data;
        }

        static fsData From(JToken t) => t.Type switch
        {
            JTokenType.Object => new fsData(((JObject)t).Properties().ToDictionary(p => p.Name, p => From(p.Value), StringComparer.Ordinal)),
            JTokenType.Array => new fsData(t.Select(From).ToList()),
            JTokenType.Integer => ((JValue)t).Value is BigInteger big ? new fsData((double)big) : new fsData((long)t),
            JTokenType.Float => new fsData((double)t),
            JTokenType.String => new fsData((string)t),
            JTokenType.Boolean => new fsData((bool)t),
            JTokenType.Null => fsData.Null,
            _ => throw new FormatException("fsJsonParser: unsupported JSON token " + t.Type),
        };
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text)) Write(writer, data);
            return text.ToString();
        }

        static void Write(JsonWriter w, fsData d)
        {
            if (d is null || d.IsNull) { w.WriteNull(); return; }
            switch (d.Type)
            {
                case fsDataType.Object:
                    w.WriteStartObject();
                    foreach (var p in d.AsDictionary) { w.WritePropertyName(p.Key); Write(w, p.Value); }
                    w.WriteEndObject();
                    break;
                case fsDataType.Array:
                    w.WriteStartArray();
                    foreach (var e in d.AsList) Write(w, e);
                    w.WriteEndArray();
                    break;
                case fsDataType.Double: w.WriteValue(d.AsDouble); break;
                case fsDataType.Int64: w.WriteValue(d.AsInt64); break;
                case fsDataType.Boolean: w.WriteValue(d.AsBool); break;
                default: w.WriteValue(d.AsString); break;
            }
        }
    }
}
