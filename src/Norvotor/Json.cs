/*
 * Converts JSON text in two ways. The untyped Parse hands the text straight to FullSerializer's
 * parser. The typed Parse and Generate go through Newtonsoft with the shared settings. Any fsData
 * member inside a typed object goes through FsDataConverter, so that member ends up as
 * FullSerializer data rather than a Newtonsoft token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FullSerializer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Norvotor
{
	/// <summary>
	/// JSON text to and from fsData or typed objects. Typed objects go by their public fields under
	/// their C# names, null members included, as FullSerializer's default does.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// DateParseHandling.None keeps date-like strings as plain strings. Replace makes a field
		/// that already holds a list from its initializer take the JSON list instead of having the
		/// JSON items appended to it.
		/// </summary>
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new PublicFields(),
			Converters = { new FsDataConverter() },
			DateParseHandling = DateParseHandling.None,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static fsData Parse(string json)
		{
			return fsJsonParser.Parse(json);
		}

		public static T Parse<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string Generate<T>(T value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}

		sealed class PublicFields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				// Only public instance fields are used, minus those marked [NonSerialized].
				// Properties and non-public fields never reach the JSON.
				return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsNotSerialized).ToList<MemberInfo>();
			}
		}

		sealed class FsDataConverter : JsonConverter<fsData>
		{
			public override void WriteJson(JsonWriter writer, fsData value, JsonSerializer serializer)
			{
				// The fsData's own text goes out as raw JSON, with no further escaping or
				// checking.
				writer.WriteRawValue(value.ToString());
			}

			public override fsData ReadJson(JsonReader reader, Type objectType, fsData existingValue, bool hasExistingValue, JsonSerializer serializer)
			{
				// Reads the whole token at the reader's position, compacts it and reparses it into
				// fsData.
				return fsJsonParser.Parse(JToken.ReadFrom(reader).ToString(Formatting.None));
			}
		}
	}
}
