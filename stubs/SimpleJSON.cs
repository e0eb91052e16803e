// Stands in for the SimpleJSON library: a read-only JSON tree handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using var doc = JsonDocument.Parse(json);
            return new JSONNode(doc.RootElement.Clone());
        }
    }

    /// <summary>A value in the tree; a missing key or index gives a node whose kind is Undefined.</summary>
    public class JSONNode
    {
        protected readonly JsonElement e;
        public JSONNode(JsonElement element) { e = element; }
        JsonValueKind Kind => e.ValueKind;

        public JSONNode this[string key] =>
            new JSONNode(Kind == JsonValueKind.Object && e.TryGetProperty(key, out var v) ? v : default);
        public JSONNode this[int i] =>
            new JSONNode(Kind == JsonValueKind.Array && i >= 0 && i < e.GetArrayLength() ? e[i] : default);

        public int Count => Kind == JsonValueKind.Array ? e.GetArrayLength() : 0;
        public JSONArray AsArray => new JSONArray(Kind == JsonValueKind.Array ? e : default);

        /// <summary>Text of a string; literal text of a number or bool; "" otherwise.</summary>
        public string Value => Kind switch
        {
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => e.GetRawText(),
            _ => ""
        };

        /// <summary>The node's JSON text ("" when missing).</summary>
        public override string ToString() => Kind == JsonValueKind.Undefined ? "" : e.GetRawText();

        static double Num(JSONNode n) =>
            double.TryParse(n.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        public static explicit operator string(JSONNode n) =>
            n == null || n.Kind is JsonValueKind.Undefined or JsonValueKind.Null ? null : n.Value;
        public static explicit operator int(JSONNode n) => (int)Num(n);
        public static explicit operator float(JSONNode n) => (float)Num(n);
        public static explicit operator bool(JSONNode n) => bool.TryParse(n.Value, out var b) && b;
    }

    public class JSONArray : JSONNode
    {
        public JSONArray(JsonElement element) : base(element) { }
    }
}
