// Stand-in for the SimpleJSON parser (not served as a package): the few members AdBannerController
// calls, handing the parsing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode(JsonElement element, bool exists) {
			this.element = element;
			this.exists = exists;
		}

		public JSONNode this[int index] {
			get {
				bool found = exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength();
				return new JSONNode(found ? element[index] : default(JsonElement), found);
			}
		}

		public JSONNode this[string key] {
			get {
				JsonElement child = default(JsonElement);
				bool found = exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child);
				return new JSONNode(child, found);
			}
		}

		public string Value {
			get {
				if(!exists) return "";
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
		}
	}

	public static class JSON {
		public static JSONNode Parse(string text) {
			using(JsonDocument document = JsonDocument.Parse(text)) {
				return new JSONNode(document.RootElement.Clone(), true);
			}
		}
	}
}
