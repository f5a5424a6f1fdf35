// Stand-in for the MiniJSON script: jsonDecode turns JSON text into Hashtable (objects), ArrayList (arrays),
// string, double (numbers), bool and null; bad text gives null. The parsing is done by System.Text.Json.
using System.Collections;
using System.Text.Json;

public class MiniJSON {
	public static object jsonDecode(string json) {
		if (json == null)
			return null;
		try {
			using (JsonDocument document = JsonDocument.Parse(json))
				return ToObject(document.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static object ToObject(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = ToObject(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
