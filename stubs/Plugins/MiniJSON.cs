// Stand-in for the MiniJSON extensions: parses with System.Text.Json into a Hashtable of the
// object's members (strings, numbers as double, booleans, nested Hashtables and ArrayLists).
using System.Collections;
using System.Text.Json;

public static class MiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return ToValue(document.RootElement) as Hashtable;
			}
		} catch (JsonException) {
			return null;
		}
	}

	private static object ToValue(JsonElement element)
	{
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in element.EnumerateObject()) table[p.Name] = ToValue(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement e in element.EnumerateArray()) list.Add(ToValue(e));
				return list;
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
