// Stand-in for SimpleJSON: reading only, handing the parsing to System.Text.Json.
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

	/// <summary>A missing key gives an empty node, of Count 0.</summary>
	public class JSONNode
	{
		private readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key] => new JSONNode(element.TryGetProperty(key, out JsonElement e) ? e : default);

		public JSONNode this[int index] => new JSONNode(element[index]);

		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

		public float AsFloat => element.GetSingle();

		public string Value => element.GetString();
	}
}
