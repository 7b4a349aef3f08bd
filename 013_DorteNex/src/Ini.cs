/*
 * Reads a text settings file into an in-memory map of sections to key/value pairs, lets callers
 * read and change values, and writes the whole map back with Save. Load runs from the constructor
 * only when the file exists. Until Save is called, changes stay in memory only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

public class Ini
{
    private string file;
    /// <summary>
    /// Section names compare without regard to case; entries before any header sit under the
    /// empty-string section.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase);

    public Ini(string file)
    {
        this.file = file;
        if (!File.Exists(file)) return;

        Load();
    }

    public void Load()
    {
        var text = File.ReadAllText(file);
        var comment = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        // Lines before the first header go to the "" section, which GetSections hides.
        ini[""] = comment;

        // Lines are split on "\n" and trimmed, so "\r" is removed and blank entries are dropped;
        // each keeps its position as idx.
        var lines = text.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Select((t, i) => new
        {
            idx = i,
            text = t.Trim()
        });
        foreach (var item in lines)
        {
            var text1 = item.text;
            if (text1.StartsWith(";") || string.IsNullOrWhiteSpace(text1))
            {
                // Comment and blank lines are kept under a ";" plus line index key, such as ";4",
                // so Save can write them back in place.
                comment.Add(";" + item.idx.ToString(), text1);
                continue;
            }

            if (text1.StartsWith("[") && text1.EndsWith("]"))
            {
                comment = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                // A repeated header replaces the earlier section's entries instead of merging with
                // them.
                ini[text1.Substring(1, text1.Length - 2)] = comment;
                continue;
            }

            int i2 = text1.IndexOf("=");
            if (i2 == -1)
            {
                // A line without "=" becomes a key with an empty value.
                comment[text1] = "";
                continue;
            }
            // Split at the first "=" only, so "url=a=b" gives key "url" and value "a=b". Spaces
            // around "=" are kept in the key and value, and a later duplicate key overwrites an
            // earlier one.
            comment[text1.Substring(0, i2)] = text1.Substring(i2 + 1);
        }
    }

    public string GetValue(string key)
    {
        return GetValue(key, "", "");
    }

    public string GetValue(string key, string section)
    {
        return GetValue(key, section, "");
    }

    public string GetValue(string key, string section, string @default)
    {
        if (!ini.ContainsKey(section))
        {
            return @default;
        }

        if (!ini[section].ContainsKey(key))
        {
            return @default;
        }
        return ini[section][key];
    }

    public void Save()
    {
        StringBuilder buff = new StringBuilder();
        foreach (KeyValuePair<string, Dictionary<string, string>> item in ini)
        {
            if (item.Key != "")
            {
                buff.AppendFormat("[{0}]", item.Key);
                buff.AppendLine();
            }
            foreach (KeyValuePair<string, string> item2 in item.Value)
            {
                if (item2.Key.StartsWith(";"))
                {
                    buff.Append(item2.Value);
                    buff.AppendLine();
                }
                else
                {
                    buff.AppendFormat("{0}={1}", item2.Key, item2.Value);
                    buff.AppendLine();
                }
            }
            // Adds a blank line after a section only if none is there, so loaded blank lines are
            // not multiplied on each Load and Save cycle.
            if (!endWithCRLF(buff))
            {
                buff.AppendLine();
            }
        }

        File.WriteAllText(file, buff.ToString());
    }

    private bool endWithCRLF(StringBuilder sb)
    {
        // An empty buffer counts as ended, so an empty "" section adds no blank line.
        if (sb.Length < 2)
        {
            return true;
        }

        if (sb.Length < 4)
        {
            return sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n';
        }

        return (sb[sb.Length - 4] == '\r' && sb[sb.Length - 3] == '\n' &&
                sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n');
    }

    public void WriteValue(string key, string value)
    {
        WriteValue(key, "", value);
    }

    public void WriteValue(string key, string section, string value)
    {
        Dictionary<string, string> dictionary;
        if (!ini.ContainsKey(section))
        {
            // A section created here compares its keys case-sensitively, unlike sections read by
            // Load.
            dictionary = new Dictionary<string, string>();
            ini.Add(section, dictionary);
        }
        else
        {
            dictionary = ini[section];
        }

        dictionary[key] = value;
    }

    public string[] GetKeys(string section)
    {
        if (!ini.ContainsKey(section)) return new string[0];
        // The returned keys include the ";" plus index placeholders for comment and blank lines.
        return ini[section].Keys.ToArray<string>();
    }

    public string[] GetSections()
    {
        return ini.Keys.Where(t => t != "").ToArray<string>();
    }
}
