// Stand-in for SimpleJSON: reading only, handing the parsing to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}
	}

	/// <summary>A missing key or index gives an empty node: Count 0, Value "".</summary>
	public class JSONNode
	{
		private readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key] => new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? e : default);

		public JSONNode this[int index] => new JSONNode(index < Count ? element[index] : default);

		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength()
			: element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;

		public float AsFloat => element.ValueKind == JsonValueKind.Number ? element.GetSingle() : float.Parse(Value, System.Globalization.CultureInfo.InvariantCulture);

		public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
	}
}
