/*
 * Loads a key-to-string table from XML and looks strings up by key. The stream constructor scans
 * for elements of one name, takes one attribute as key and a named descendant's text as value;
 * GetString throws StringTableException for a key not loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class XmlStringTable
{
    private readonly Dictionary<string, string> strings;

    /// <summary>
    /// Chaining to the private constructor creates the dictionary before reading starts.
    /// </summary>
    public XmlStringTable(Stream stream) : this()
    {
        using (var reader = XmlReader.Create(stream))
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == ResourceStrings.Get(844092282))
                {
                    reader.MoveToAttribute(ResourceStrings.Get(844101889));
                    string key = reader.Value;
                    reader.MoveToContent();
                    reader.ReadToDescendant(ResourceStrings.Get(844094006));
                    // Stepping past the descendant's start tag puts the reader on its text node,
                    // whose Value is the stored string.
                    reader.Read();
                    string value = reader.Value;
                    // Dictionary.Add throws ArgumentException on a duplicate key, so a key
                    // repeated in the XML stops loading.
                    strings.Add(key, value);
                }
            }
            reader.Close();
        }
    }

    private XmlStringTable()
    {
        strings = new Dictionary<string, string>();
    }

    internal string GetString(string key)
    {
        if (!strings.ContainsKey(key))
        {
            throw new StringTableException(string.Format(ResourceStrings.Get(844101898), key));
        }
        return strings[key];
    }
}
