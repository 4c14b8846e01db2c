// Stands in for JsonFx: JSON through System.Text.Json, fields included, missing members keep their defaults.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, JsonWriter.options);
		}
	}

	public static class JsonWriter
	{
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowReadingFromString };

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, options);
		}
	}
}
