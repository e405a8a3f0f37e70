/*
 * Reads localized strings from an XML stream into a dictionary, taking each data element's name
 * attribute as the key and the text of its value child as the string, then serves lookups by key.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
internal sealed class ResourceStrings
{
    private readonly Dictionary<string, string> strings;

    public ResourceStrings(Stream stream):this()
    {
        string key=null, value;
        using (var reader = XmlReader.Create(stream))
        {
            while (reader.Read())
            {
                // Only detect start elements.
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "data")
                {
                    // Get element name
                    reader.MoveToAttribute("name");
                    key = reader.Value;
                    reader.MoveToContent();
                    reader.ReadToDescendant("value");
                    // Read steps into the value element's text node, whose Value becomes the
                    // string; the later Add throws on a repeated name, so duplicate keys stop
                    // construction.
                    reader.Read();
                    value = reader.Value;
                    // Add it to dictionary.
                    strings.Add(key, value);
                }
            }
            reader.Close();
        }
    }

    private ResourceStrings() 
    {
        strings = new Dictionary<string, string>();
    }

    internal string GetString(string key)
    {
        // A missing key raises LocalizationException naming the key rather than returning null.
        if (!strings.ContainsKey(key))
        {
            throw new LocalizationException(string.Format("Unable to get localized string. The '{0}' key does not exist.", key));
        }
        return strings[key];
    }
}
