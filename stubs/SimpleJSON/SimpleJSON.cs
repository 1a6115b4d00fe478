// Replacement for the SimpleJSON parser, with only what the menu reads: the parsing is handed to
// System.Text.Json.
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

    public class JSONNode
    {
        private JsonElement element;

        public JSONNode(JsonElement element)
        {
            this.element = element;
        }

        // A missing key gives an empty node.
        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child) ? new JSONNode(child) : new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                if (element.ValueKind == JsonValueKind.String)
                {
                    return element.GetString();
                }
                return element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
            }
        }
    }
}
