// Stand-in for the game's two JSON libraries: LitJson's reader (JsonData, JsonMapper; parsing by System.Text.Json) and SimpleJSON's writer (JSONClass, JSONArray).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    // One node of a parsed JSON text: object, array, string, number or bool (a JSON null is a null reference).
    public class JsonData
    {
        object value;
        List<JsonData> array;
        OrderedDictionary<string, JsonData> obj;

        internal JsonData(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    obj = new OrderedDictionary<string, JsonData>();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
                    break;
                case JsonValueKind.Array:
                    array = new List<JsonData>();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(From(item));
                    break;
                case JsonValueKind.String: value = e.GetString(); break;
                // Every number is kept as a double, unlike LitJson, which keeps ints, longs and
                // doubles apart; toInt then truncates through that double.
                case JsonValueKind.Number: value = e.GetDouble(); break;
                default: value = e.GetBoolean(); break;
            }
        }

        internal static JsonData From(JsonElement e) { return e.ValueKind == JsonValueKind.Null ? null : new JsonData(e); }

        public JsonData this[string key]
        {
            get
            {
                if (obj == null) throw new InvalidOperationException("JsonData is not an object (key \"" + key + "\")");
                return obj[key];
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (array == null) throw new InvalidOperationException("JsonData is not an array");
                return array[index];
            }
        }

        public int Count
        {
            get
            {
                if (array != null) return array.Count;
                if (obj != null) return obj.Count;
                throw new InvalidOperationException("JsonData is not an array or object");
            }
        }

        public bool Contains(string key) { return obj != null && obj.ContainsKey(key); }

        // A number, or a string holding one ("12").
        public int toInt()
        {
            string s = value as string;
            return s != null ? int.Parse(s.Trim(), CultureInfo.InvariantCulture) : (int)(double)value;
        }

        // A string as it is; anything else as its JSON text.
        public string GetString() { return value as string ?? ToJson(); }

        public string toString() { return GetString(); }

        public override string ToString() { return ToJson(); }

        public string ToJson()
        {
            var sb = new StringBuilder();
            Write(sb, this);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, JsonData d)
        {
            if (d == null) { sb.Append("null"); return; }
            if (d.obj != null)
            {
                sb.Append('{');
                int i = 0;
                foreach (var pair in d.obj)
                {
                    if (i++ > 0) sb.Append(',');
                    sb.Append(JsonMapper.Quote(pair.Key)).Append(':');
                    Write(sb, pair.Value);
                }
                sb.Append('}');
            }
            else if (d.array != null)
            {
                sb.Append('[');
                for (int i = 0; i < d.array.Count; i++) { if (i > 0) sb.Append(','); Write(sb, d.array[i]); }
                sb.Append(']');
            }
            else if (d.value is string s) sb.Append(JsonMapper.Quote(s));
            else if (d.value is double n) sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
            else sb.Append((bool)d.value ? "true" : "false");
        }
    }

    public static class JsonMapper
    {
        static readonly JsonSerializerOptions quoteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // null when the text is not JSON.
        public static JsonData ToObject(string json)
        {
            // Empty text and, in the catch below, invalid JSON both give null here, where
            // LitJson's ToObject throws a JsonException, so callers get null instead of an
            // exception.
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return JsonData.From(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static string Quote(string s) { return JsonSerializer.Serialize(s, quoteOptions); }
    }
}

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // A missing key reads as a node that adds itself to its object once given a value: jc["k"].AsInt = 5.
        public virtual JSONNode this[string key]
        {
            // The base node throws on a key, unlike SimpleJSON, whose base indexer gives null and
            // ignores a set.
            get { throw new InvalidOperationException(GetType().Name + " has no keys"); }
            set { throw new InvalidOperationException(GetType().Name + " has no keys"); }
        }

        public virtual int AsInt
        {
            set { throw new InvalidOperationException(GetType().Name + " is not a value"); }
        }

        public static implicit operator JSONNode(string s) { return new JSONData(s, false); }

        public string ToJsonString() { return _ToJsonString(true); }

        // close false leaves off the closing brace or bracket, so that more members can be appended to the text.
        public abstract string _ToJsonString(bool close);

        public override string ToString() { return ToJsonString(); }
    }

    public class JSONClass : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> members = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { JSONNode n; return members.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key); }
            set { members[key] = value; }
        }

        public override string _ToJsonString(bool close)
        {
            var sb = new StringBuilder("{");
            foreach (var pair in members)
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append(LitJson.JsonMapper.Quote(pair.Key)).Append(':').Append(pair.Value._ToJsonString(true));
            }
            return close ? sb.Append('}').ToString() : sb.ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public int Count { get { return items.Count; } }

        public void Add(JSONNode node) { items.Add(node); }

        public override string _ToJsonString(bool close)
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++) { if (i > 0) sb.Append(','); sb.Append(items[i]._ToJsonString(true)); }
            return close ? sb.Append(']').ToString() : sb.ToString();
        }
    }

    // A string or number value.
    public class JSONData : JSONNode
    {
        string text;
        bool number;

        public JSONData(string text, bool number) { this.text = text; this.number = number; }

        public override int AsInt
        {
            set { text = value.ToString(CultureInfo.InvariantCulture); number = true; }
        }

        public override string _ToJsonString(bool close)
        {
            return text == null ? "null" : number ? text : LitJson.JsonMapper.Quote(text);
        }
    }

    class JSONLazyCreator : JSONNode
    {
        readonly JSONClass parent;
        readonly string key;

        public JSONLazyCreator(JSONClass parent, string key) { this.parent = parent; this.key = key; }

        public override int AsInt
        {
            set { parent[key] = new JSONData(value.ToString(CultureInfo.InvariantCulture), true); }
        }

        public override string _ToJsonString(bool close) { return "null"; }
    }
}
