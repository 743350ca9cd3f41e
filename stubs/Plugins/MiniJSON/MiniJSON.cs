// Stand-in for the two MiniJSON parsers: Facebook.MiniJSON.Json (List/Dictionary) and the older global MiniJSON (ArrayList/Hashtable), over System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, integers as long, other numbers as double; null if the text is not JSON.</summary>
        public static object Deserialize(string json) { return Parse(json, Convert); }

        /// <summary>The text's root converted, or null if the text is not JSON.</summary>
        internal static object Parse(string json, System.Func<JsonElement, object> convert)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Convert(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

public class MiniJSON
{
    /// <summary>Objects as Hashtable, arrays as ArrayList, numbers as double; null if the text is not JSON.</summary>
    public static object jsonDecode(string json) { return Facebook.MiniJSON.Json.Parse(json, Convert); }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable obj = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Convert(p.Value);
                return obj;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
