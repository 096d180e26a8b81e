// Stand-in for MiniJSON: jsonDecode hands the text to System.Text.Json and turns the result into
// Hashtable (objects), ArrayList (arrays), double, string, bool or null.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
    static int lastErrorIndex = -1;

    public static object jsonDecode(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                lastErrorIndex = -1;
                return Convert(doc.RootElement);
            }
        }
        catch (JsonException e)
        {
            // The error's line and byte in line become a position in the text.
            int line = (int)(e.LineNumber ?? 0), i = 0;
            while (line > 0 && i < json.Length)
                if (json[i++] == '\n') line--;
            lastErrorIndex = i + (int)(e.BytePositionInLine ?? 0);
            return null;
        }
    }

    public static int getLastErrorIndex()
    {
        return lastErrorIndex;
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Convert(item));
                return list;
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
