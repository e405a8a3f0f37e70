/*
 * Keeps string entries keyed by name, escaping each value with TextSanitizer2.EscapeXml as it is
 * added. It renders them as one text: a leading resource string, one formatted piece per entry in
 * dictionary enumeration order, then a closing formatted piece.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class HeaderCollection : INamed3
{
    protected Dictionary<string, string> entries;

    public HeaderCollection()
    {
        entries = new System.Collections.Generic.Dictionary<string, string>();
    }

    public void Add(string key, string value)
    {
        // Adding a key that already exists replaces its value.
        this[key] = TextSanitizer2.EscapeXml(value, false);
    }

    public override string ToString()
    {
        return GetName();
    }

    public string GetName()
    {
        string metadataName = null;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923408325));
        foreach (string key in entries.Keys)
        {
            metadataName = key;
            string text = FormatEntry(metadataName);
            stringBuilder.Append(text);
        }
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923408371), ResourceStrings2.GetString(-923408325));
        return stringBuilder.ToString();
    }

    [IndexerName("Entry")]
    private string this[string key]
    {
        get
        {
            // A missing key yields null.
            entries.TryGetValue(key, out string value);
            return value;
        }
        set
        {
            entries[key] = value;
        }
    }

    private string FormatEntry(string key)
    {
        // Each piece formats a resource string, the key and its escaped value into a resource
        // format string.
        return string.Format(ResourceStrings2.GetString(-923408368), ResourceStrings2.GetString(-923407876), key, this[key]);
    }
}
