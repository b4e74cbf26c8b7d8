// Stand-in for the JSONObject Unity plugin: a parsed JSON value (System.Text.Json underneath).
using System.Text.Json;

public class JSONObject
{
	private JsonElement element;

	public JSONObject(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			element = document.RootElement.Clone();
		}
	}

	private JSONObject(JsonElement element)
	{
		this.element = element;
	}

	// null when the object has no such key
	public JSONObject GetField(string name)
	{
		JsonElement value;
		if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value))
		{
			return new JSONObject(value);
		}
		return null;
	}

	public bool IsNull { get { return element.ValueKind == JsonValueKind.Null; } }

	public float f
	{
		get
		{
			float number;
			if (element.ValueKind == JsonValueKind.Number) return element.GetSingle();
			// This stub also parses numeric strings, while the plugin's f reads only JSON numbers.
			if (element.ValueKind == JsonValueKind.String && float.TryParse(element.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) return number;
			return 0f;
		}
	}

	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : (element.ValueKind == JsonValueKind.Null ? null : element.GetRawText()); } }

	/// <summary>
	/// This stub treats the string "true" as true, while the plugin's b is set only by a JSON
	/// boolean.
	/// </summary>
	public bool b { get { return element.ValueKind == JsonValueKind.True || (element.ValueKind == JsonValueKind.String && element.GetString() == "true"); } }

	public override string ToString() { return element.GetRawText(); }
}
