// Small replacement for NGUI's Localization, not NGUI itself: Get(key) reads
// Resources/Localization.csv next to the running program once (header "KEY,English", then
// "key,text" lines; text may be a double-quoted CSV field) and gives the key itself where there is
// no text, as NGUI does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
    static Dictionary<string, string> s_Texts;

    public static string Get(string key)
    {
        if (key == null) return null;
        s_Texts ??= Load();
        return s_Texts.TryGetValue(key, out var text) ? text : key;
    }

    static Dictionary<string, string> Load()
    {
        var texts = new Dictionary<string, string>();
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
        if (!File.Exists(file)) return texts;
        string all = File.ReadAllText(file);
        bool header = true;
        foreach (var row in ParseCsv(all))
        {
            if (header) { header = false; continue; }
            if (row.Count < 2 || row[0].Length == 0) continue;
            texts[row[0]] = row[1];
        }
        return texts;
    }

    /// <summary>RFC 4180 rows: fields split by commas, double-quoted fields may hold commas, quotes ("") and line breaks.</summary>
    static IEnumerable<List<string>> ParseCsv(string text)
    {
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, any = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else field.Append(c);
                continue;
            }
            switch (c)
            {
                case '"': quoted = true; any = true; break;
                case ',': row.Add(field.ToString()); field.Clear(); any = true; break;
                case '\r': break;
                case '\n':
                    row.Add(field.ToString()); field.Clear();
                    if (any || row.Count > 1 || row[0].Length > 0) yield return row;
                    row = new List<string>(); any = false;
                    break;
                default: field.Append(c); any = true; break;
            }
        }
        if (any || field.Length > 0)
        {
            row.Add(field.ToString());
            yield return row;
        }
    }
}
