// Stand-in for the SimpleJson library, which no package registry here serves: only the members
// that SyreVik.NET.HttpClient uses, with the reading and writing handed to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
	/// <summary>
	/// A JSON object: string keys, values of string, long, double, bool, null, a list or a JsonObject.
	/// </summary>
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString(){ return JsonSerializer.Serialize<object>(this); }
	}

	public static class SimpleJson
	{
		/// <summary>
		/// Reads JSON text: an object becomes a JsonObject, an array a List, a number a long or a double.
		/// </summary>
		public static object DeserializeObject(string inJson)
		{
			using (JsonDocument document = JsonDocument.Parse(inJson))
				return ToObject(document.RootElement);
		}

		static object ToObject(JsonElement inElement)
		{
			switch (inElement.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject jsonObject = new JsonObject();
					foreach (JsonProperty property in inElement.EnumerateObject())
						jsonObject[property.Name] = ToObject(property.Value);
					return jsonObject;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in inElement.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return inElement.GetString();
				case JsonValueKind.Number:
					long number;
					return inElement.TryGetInt64(out number) ? (object)number : inElement.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
