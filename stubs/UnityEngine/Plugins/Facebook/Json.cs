// Stand-in for the Facebook SDK's Facebook.MiniJSON on System.Text.Json: Deserialize gives
// Dictionary<string, object>, List<object>, long, double, string, bool or null (null for bad JSON).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string strJson)
		{
			if (strJson == null) { return null; }
			try
			{
				using (JsonDocument rDocument = JsonDocument.Parse(strJson)) { return Convert(rDocument.RootElement); }
			}
			catch (JsonException) { return null; }
		}

		public static string Serialize(object rObject) { return JsonSerializer.Serialize(rObject); }

		static object Convert(JsonElement rElement)
		{
			switch (rElement.ValueKind)
			{
				case JsonValueKind.Object: return rElement.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return rElement.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return rElement.GetString();
				case JsonValueKind.Number: return rElement.TryGetInt64(out long lValue) ? lValue : (object)rElement.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
