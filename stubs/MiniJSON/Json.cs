/*
 * Stands in for MiniJSON: Json.Deserialize parses with System.Text.Json into
 * Dictionary<string, object> / List<object> / string / long / double / bool / null.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			// Empty text throws a JsonException here, whereas MiniJSON's Deserialize returns null
			// for it.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Convert(document.RootElement);
			}
		}

		private static object Convert(JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
					dict[property.Name] = Convert(property.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long number;
				if (element.TryGetInt64(out number))
					return number;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
