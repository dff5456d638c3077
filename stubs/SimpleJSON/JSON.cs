/*
 * Stand-in for the SimpleJSON library: parses with System.Text.Json. A node reads by key or
 * index; as a string it is the text of a string, the raw text of a number, and null for a
 * missing key or a JSON null.
 */
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly JsonElement elemento;

        internal JSONNode(JsonElement elemento) { this.elemento = elemento; }

        public JSONNode this[string aKey]
        {
            get { return elemento.ValueKind == JsonValueKind.Object && elemento.TryGetProperty(aKey, out JsonElement v) ? new JSONNode(v) : null; }
        }

        public JSONNode this[int aIndex] { get { return new JSONNode(elemento[aIndex]); } }

        public JSONArray AsArray { get { return new JSONArray(elemento); } }

        public int Count { get { return elemento.ValueKind == JsonValueKind.Array ? elemento.GetArrayLength() : 0; } }

        public override string ToString()
        {
            switch (elemento.ValueKind)
            {
                case JsonValueKind.String: return elemento.GetString();
                case JsonValueKind.Null: return null;
                default: return elemento.GetRawText();
            }
        }

        public static implicit operator string(JSONNode d) { return d?.ToString(); }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement elemento) : base(elemento) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonDocument.Parse(aJSON).RootElement); }
    }
}
